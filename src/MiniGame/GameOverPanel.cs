/*
 * Results screen of a mini game run. Initialize puts every part in its hidden start state: the
 * game-over text is shrunk to initialSize and made transparent, the value texts are set to zero,
 * and each panel is pushed panelOriginRight to the right and made transparent. Float fills in the
 * run's values and starts Floating. After panelDelay, Floating grows and fades in the text, and
 * after sizingAfterDelay it slides and fades in the panels one by one, panelMovingInterval apart.
 * Exit leaves for the store scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

namespace MiniGame
{
    public partial class GameOverPanel : AdvStaticComponent<GameOverPanel>
    {
#region Component
        [Header("Component")]
        [SerializeField] private Image illustImage;
        [SerializeField] private Text goldText;
        [SerializeField] private Text gemText;
        [SerializeField] private Text scoreText;
        [SerializeField] private Text highScoreText;
        [SerializeField] private ToggleGuageBar ticketBar;
        [SerializeField] private Button retryButton;
        [SerializeField] private FloatingUI floatingUI;
        
        // Effect Attributes
        [Header("Effect")]
        [Header(" - GameOver")]
        [SerializeField] private float sizingTime;
        [SerializeField] private float initialSize;
        [SerializeField] private Text gameOverText;
        [SerializeField] private float sizingAfterDelay;
        [Header(" - Value")]
        [SerializeField] private float tweeiningPreDelay;
        [SerializeField] private float tweeningTime;
        [SerializeField] private float tweeningInterval;
        [Header(" - Initial")]
        [SerializeField] private float panelDelay;
        [SerializeField] private float panelOriginRight;
        [SerializeField] private float panelMovingTime;
        [SerializeField] private float panelMovingInterval;
        [SerializeField] private CanvasGroup[] panels;
#endregion // Component

        protected override void Initialize()
        {
            base.Initialize();
            gameOverText.transform.localScale = Vector3.one * initialSize;
            gameOverText.Fade(0f);

            (new List<Text>{goldText, gemText, scoreText, highScoreText}).ForEach(t => t.SetInt(0));

            foreach (var panel in panels)
            {
                // This shift is in world units, and Floating later moves the panel back to local x
                // 0.
                panel.transform.position += Vector3.right * panelOriginRight;   
                panel.alpha = 0f;
            }
        }
        [Sirenix.OdinInspector.Button]
        void ForceFloat()
        {
            // Editor button that snaps everything to the end state of Floating without animating.
            gameOverText.transform.localScale = Vector3.one;
            gameOverText.Fade(1f);

            foreach (var panel in panels)
            {
                panel.transform.localPosition = Vector3.zero;
                panel.alpha = 1f;
            }
        }
        
        [Sirenix.OdinInspector.Button]
        public void DebugFloat()
        {
            // Editor button that shows random values; ticket 3 keeps retry enabled.
            Float("jx", UnityEngine.Random.Range(1, 1000), UnityEngine.Random.Range(1, 100), UnityEngine.Random.Range(1, 300), UnityEngine.Random.Range(300, 1000), 5, 3);
        }

        /// <summary>
        /// Shows the results of a run: the illustration, the values, the tickets left (retry needs
        /// one), then the panel and its entrance.
        /// </summary>
        public void Float(string illustId, int gold, int gem, int score, int highScore, int maxTicket, int ticket)
        {
            illustImage.sprite = SpriteStorage.GetChampionFullSprite(illustId);
            goldText.SetInt(gold);
            gemText.SetInt(gem);
            scoreText.SetInt(score);
            highScoreText.SetInt(highScore);
            ticketBar.Initialize(maxTicket, ticket);
            // The values are set before the panel shows, so they are in place when it appears.
            retryButton.interactable = 0 < ticket;

            floatingUI.Float();
            // Floating resets each panel before animating, so calling Float again replays the
            // panel entrance from the start position.
            StartCoroutine(Floating());
        }

        IEnumerator Floating()
        {
            yield return new WaitForSeconds(panelDelay);

            // SetUpdate(true) makes these DOTween tweens run on unscaled time, so they play even
            // with Time.timeScale at 0.
            gameOverText.DOFade(1f, sizingTime).SetUpdate(true);
            gameOverText.transform.DOScale(Vector3.one, sizingTime).SetUpdate(true);
            
            yield return new WaitForSeconds(sizingAfterDelay);
            
            foreach (var panel in panels)
            {
                // Back to the resting place first: Initialize has already pushed the panel once.
                panel.transform.localPosition = Vector3.zero;
                // Example: with panelOriginRight 300, the panel starts 300 units right of its
                // resting place and slides back over panelMovingTime.
                panel.transform.position += Vector3.right * panelOriginRight;   
                panel.alpha = 0f;
                
                panel.transform.DOLocalMoveX(0f, panelMovingTime).SetUpdate(true);
                panel.DOFade(1f, panelMovingTime).SetUpdate(true);

                // Staggers the panels: each starts panelMovingInterval after the previous one,
                // while earlier panels may still be moving.
                yield return new WaitForSeconds(panelMovingInterval);
            }
        }
        
        public void Exit()
        {
            // Loads the scene by name, so that scene must be listed in the build settings.
            SceneManager.LoadScene("StoreScene");
        }    
    }
}
