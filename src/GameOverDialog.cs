/*
 * Shows the game-over panel with the reached tier, gold and score. Float stores the retry and exit
 * callbacks that Retry and Exit call, and starts Floaing. Floaing hides and enlarges the tier,
 * waits, counts up gold and then score, and finally fades the tier in while shrinking it to normal
 * size.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameOverDialog : MonoBehaviour
{
    [SerializeField] FloatingUI panel;
    [SerializeField] Image tierImage;
    [SerializeField] Text tierText;
    [SerializeField] Text goldText;
    [SerializeField] Text highScoreText;
    [SerializeField] Text scoreText;
    Action OnRetry;
    Action OnExit;

    [SerializeField] float preDelay = 2.2f;
    [SerializeField] float goldDuring = 1.0f;
    [SerializeField] float tierScale = 2.0f;
    [SerializeField] float tierDuring = 0.2f;

    public void Float(Tier tier, int gold, int highScore, int score, Action OnRetry, Action OnExit)
    {
        tierText.text = Translator.GetText(tier.ToString());
        tierText.color = TierTable.GetColor(tier);
        tierImage.sprite = SpriteStorage.GetTierIcon(tier);
        panel.Float();
        this.OnRetry = OnRetry;
        this.OnExit = OnExit;

        StartCoroutine(Floaing(tier, gold, highScore, score));
    }

    public void Retry()
    {
        // Retry and Exit do nothing until Float has stored a callback.
        if (OnRetry != null)
            OnRetry();
    }

    public void Exit()
    {
        if (OnExit != null)
            OnExit();
    }

    IEnumerator Floaing(Tier tier, int gold, int highScore, int score)
    {
        goldText.text = "0";
        scoreText.text = "0";
        highScoreText.text = highScore.ToString("D8");
        tierText.Fade(0);
        tierImage.Fade(0);
        tierText.transform.localScale = Vector3.one * tierScale;
        tierImage.transform.localScale = Vector3.one * tierScale;

        yield return new WaitForSeconds(preDelay);

        // Gold counting is skipped when gold is zero. With the defaults the sequence lasts 2.2 +
        // 1.0 + 1.0 + 0.2 = 4.4 seconds, or 3.4 seconds without gold.
        if (gold != 0)
        {
            var currentGold = 0;
            DOTween.To(()=>currentGold,v=>
                {
                    currentGold=v;
                    goldText.text=currentGold.ToString();
                },gold,goldDuring);

            yield return new WaitForSeconds(goldDuring);
        }

        var currentScore = 0;
        // The score count reuses goldDuring as its length.
        DOTween.To(() => currentScore, v =>
            {
                currentScore = v;
                scoreText.text = currentScore.ToString("D8");
            }, score, goldDuring);
        
        yield return new WaitForSeconds(goldDuring);

        // The tier starts faded out at tierScale (default 2), then scales to 1 and fades in over
        // tierDuring, giving a stamp-like pop.
        tierText.DOFade(1f, tierDuring);
        tierImage.DOFade(1f, tierDuring);
        tierText.transform.DOScale(1f, tierDuring);
        tierImage.transform.DOScale(1f, tierDuring);

        
    }
}
