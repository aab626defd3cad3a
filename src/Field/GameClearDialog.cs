/*
 * Shows the final clear screen. The static Float fetches the cached dialog and passes the stage
 * exit as the message's callback, then the score counts up from zero after a delay. Close loads
 * the store scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;
using DG.Tweening;
using UnityEngine.UI;

namespace Field
{
    public class GameClearDialog : MonoBehaviour
    {
        [SerializeField] private Text tierText;
        [SerializeField] private Text scoreText;
        [SerializeField] private Text highScoreText;
        [SerializeField] private FloatingMessage message;

        [SerializeField] float preDelay;
        [SerializeField] float killDuring;

        public static void Float(int score, int highScore)
        {
            var dialog = CacheObjectManager.GetAsStatic<GameClearDialog>("Field.UI.GameClear");

            dialog.Float(score, highScore, StageManager.instance.Exit);
        }

        public void Float(int score, int highScore, Action OnExit)
        {
            tierText.text = Translator.GetText(Tier.Challenger.ToString()) + " Clear!".Fill("white");
            message.Float(OnExit);

            StartCoroutine(Floaing(score, highScore));
        }

        public void Close()
        {
            DarkChange.LoadScene("StoreScene",null);
        }

        IEnumerator Floaing(int score, int highScore)
        {
            // Both values are padded to eight digits, so 1234 becomes 00001234.
            scoreText.text = 0.ToString("D8");
            highScoreText.text = highScore.ToString("D8");

            yield return new WaitForSeconds(preDelay);

            var currentScore = 0;

            // Tweens an int from 0 to score over killDuring seconds and rewrites the text at each
            // step; the coroutine ends as soon as the tween is started.
            DOTween.To(() => currentScore, v =>
            {
                currentScore = v;
                scoreText.text = currentScore.ToString("D8");
            }, score, killDuring);
        }
    }
}
