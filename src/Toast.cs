/*
 * Shows a short message through one shared instance: each call makes the text fully visible, holds
 * it for during seconds, fades it out over fading seconds, then deactivates the object.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Toast : StaticComponent<Toast>
{
    [SerializeField]
    private Text text;
    [SerializeField]
    private float during;
    [SerializeField]
    private float fading;

    private Sequence seq;

    public static void Float(string text)
    {
        instance.Float_(text);
    }

    private void Float_(string text)
    {
        gameObject.SetActive(true);
        this.text.text = text;

        // Killing the running sequence lets a new message restart the timing; with during 2 and
        // fading 0.5, the toast hides 2.5 seconds after the latest call.
        if (seq != null) seq.Kill();
        seq = DOTween.Sequence();
        seq.Append(this.text.DOFade(1, 0));
        seq.AppendInterval(during);
        seq.Append(this.text.DOFade(0, fading));
        seq.OnComplete(() => { gameObject.SetActive(false); });
    }
}
