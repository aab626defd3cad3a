/*
 * Plays an entrance animation for a list of UI objects. Awake calls Replay. Replay hides each
 * target and scales it to loadingSize, then starts Loading. After staringTime, Loading starts one
 * DOTween sequence per target, staggered by interval: the target fades to midAlpha while scaling
 * back to 1, then fades to full. After the last target it fires the tier panel animator's "Play"
 * trigger. A CanvasGroup is used in preference to a Graphic when a target has both.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Sirenix.OdinInspector;

public class StageUILoader : MonoBehaviour
{
    [SerializeField]
    private Animator tierPanelAnimator;
    [SerializeField]
    private float staringTime;
    [SerializeField]
    private float loadingSize;
    [SerializeField]
    private float srcToMidTime;
    [SerializeField]
    private float midAlpha = 0.8f;
    [SerializeField]
    private float MidToDstTime;
    [SerializeField]
    private float interval;
    [SerializeField]
    private GameObject[] targets;

    [Button]
    private void FadeIn()
    {
        foreach (var t in targets)
        {
            var graphic = t.GetComponent<Graphic>();
            if (graphic != null)
            {
                // FadeIn sets both the Graphic and the CanvasGroup to full, while FadeOut and
                // Loading use only one of them.
                graphic.Fade(1f);
            }
            var cg = t.GetComponent<CanvasGroup>();
            if (cg != null)
            {
                cg.alpha = 1f;
            }
        }
    }
    [Button]
    private void FadeOut()
    {
        foreach (var t in targets)
        {
            var cg = t.GetComponent<CanvasGroup>();
            if(cg != null)
            {
                cg.alpha = 0f;
            }
            else
            {
                var g = t.GetComponent<Graphic>();
                if(g != null)
                {
                    g.Fade(0f);
                }
            }
            // Loading scales targets back to 1 in the same step as the first fade.
            t.transform.localScale = Vector3.one * loadingSize;
        }
    }

    void Awake()
    {
        Replay();
    }

    [Button]
    void Replay()
    {
        FadeOut();
        StartCoroutine(Loading());
    }

    IEnumerator Loading()
    {
        yield return new WaitForSeconds(staringTime);
        foreach (var target in targets)
        {
            var seq = DOTween.Sequence();
            var cg = target.GetComponent<CanvasGroup>();
            if (cg != null)
            {
                seq.Append(cg.DOFade(midAlpha, srcToMidTime));
                // Join runs the scale alongside the first fade, so each target takes srcToMidTime
                // plus MidToDstTime. For example, 0.3 plus 0.2 gives 0.5 s.
                seq.Join(target.transform.DOScale(1f, srcToMidTime));
                seq.Append(cg.DOFade(1f, MidToDstTime));
            }
            else
            {
                var graphic = target.GetComponent<Graphic>();
                if (graphic != null)
                {
                    seq.Append(graphic.DOFade(midAlpha, srcToMidTime));
                    seq.Join(target.transform.DOScale(1f, srcToMidTime));
                    seq.Append(graphic.DOFade(1f, MidToDstTime));
                }
            }
            // The wait does not follow the tweens. With staringTime 1, interval 0.1 and 5 targets,
            // the trigger below fires at 1.5 s while the last sequence may still be running.
            yield return new WaitForSeconds(interval);
        }
        // The animator is optional, and without it the sequence simply ends.
        if(tierPanelAnimator != null)
        {
            tierPanelAnimator.SetTrigger("Play");
        }

    }
}
