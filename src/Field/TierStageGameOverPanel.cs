/*
 * Plays the tier-stage results screen. The static Float gathers the final tier, gold, score and
 * the champion's stored high score and passes them to _Float. _Float sets the tier label, colour
 * and icon, opens the panel and starts a staged count-up coroutine. Every wait and tween uses
 * unscaled time, so the sequence plays even while Time.timeScale is 0. Retry and Exit forward to
 * StageManager.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

namespace Field
{
  public class TierStageGameOverPanel : MonoBehaviour
  {

    [SerializeField]
    private FloatingUI panel = null;
    [SerializeField]
    private Image tierImage = null;
    [SerializeField]
    private Text tierText = null;
    [SerializeField]
    private Text goldText = null;
    [SerializeField]
    private Text highScoreText = null;
    [SerializeField]
    private Text scoreText = null;

    [SerializeField]
    private float preDelay = 2.2f;
    [SerializeField]
    private float goldDuring = 1f;
    [SerializeField]
    private float tierScale = 2f;
    [SerializeField]
    private float tierDuring = 0.2f;


    public static void Float()
    {
      var instance = CacheObjectManager.GetAsStatic<TierStageGameOverPanel>("Field.UI.TierStageGameOverPanel");
      var tier = StageManager.tier;
      var gold = StageManager.gold;
      var id = StageManager.championId;
      var score = TierStageManager.score;
      // Reads the high score stored on the player's record for this champion, as it stands when
      // the panel opens.
      var highScore = Player.instance.GetChampion(id).highScore;

      instance._Float(tier, (int)gold, highScore, (int)score);
    }

    /// <summary>
    /// The Odin Button lets the sequence be run from the inspector with chosen values.
    /// </summary>
    [Button]
    private void _Float(Tier tier, int gold, int highScore, int score)
    {
      tierText.text = Translator.GetText(tier.ToString());
      tierText.color = TierTable.GetColor(tier);
      tierImage.sprite = SpriteStorage.GetTierIcon(tier);

      panel.Float();

      StartCoroutine(Floaing(tier, gold, highScore, score));
    }

    public void Retry()
    {
      StageManager.instance.Retry();
    }

    public void Exit()
    {
      StageManager.instance.Exit();
    }

    IEnumerator Floaing(Tier tier, int gold, int highScore, int score)
    {
      goldText.text = "0";
      // D8 pads to eight digits, so a score of 1234 shows as 00001234.
      scoreText.text = 0.ToString("D8");
      highScoreText.text = 0.ToString("D8");

      tierText.Fade(0f);
      // Tier text and icon start invisible at triple size and shrink to normal size as they fade
      // in at the end.
      tierText.transform.localScale = Vector3.one * 3f;

      tierImage.Fade(0f);
      tierImage.transform.localScale = Vector3.one * 3f;
      yield return new WaitForSecondsRealtime(preDelay);

      // With the default timings the tier appears at 5.2 s: a 2.2 s delay, a 1 s gold count, a 1 s
      // pause and a 1 s score count. Zero gold skips the count and brings this to 4.2 s.
      if (gold != 0)
      {
        int currentGold = 0;
        // DOTween counts an int from 0 up to gold over goldDuring and writes each step into the
        // label; SetUpdate(true) makes it ignore timeScale.
        DOTween.To(
                  () =>
                  {
                    return currentGold;
                  },
                  v =>
                  {
                    currentGold = v;
                    goldText.text = currentGold.ToString();
                  },
                  gold,
                  goldDuring
              )
              .SetUpdate(true);
        yield return new WaitForSecondsRealtime(goldDuring);
      }



      yield return new WaitForSecondsRealtime(goldDuring);


      // High score and score count up together, both over goldDuring, and the wait after them lets
      // both finish before the tier is shown.
      int currentHighScore = 0;
      DOTween.To(
                () =>
                {
                  return currentHighScore;
                },
                v =>
                {
                  currentHighScore = v;
                  highScoreText.text = currentHighScore.ToString("D8");
                },
                highScore,
                goldDuring
            )
            .SetUpdate(true);

      int currentScore = 0;
      DOTween.To(
                () =>
                {
                  return currentScore;
                },
                v =>
                {
                  currentScore = v;
                  scoreText.text = currentScore.ToString("D8");
                },
                score,
                goldDuring
            )
            .SetUpdate(true);
      yield return new WaitForSecondsRealtime(goldDuring);


      tierText.DOFade(1f, tierDuring)
              .SetUpdate(true);
      tierImage.DOFade(1f, tierDuring)
               .SetUpdate(true);
      tierText.transform.DOScale(1f, tierDuring)
              .SetUpdate(true);
      tierImage.transform.DOScale(1f, tierDuring)
               .SetUpdate(true);

    }
  }

}
