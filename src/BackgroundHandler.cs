/*
 * Fades every SpriteRenderer under the jungle object in or out together with DOTween; a flag turns
 * repeated Enable or Disable calls into no-ops, so a fade only starts when the state actually
 * changes.
 */
using DG.Tweening;
using UnityEngine;

public class BackgroundHandler : MonoBehaviour
{
    [SerializeField] private float jungleFadingTime;
    [SerializeField] private GameObject jungle;

    private SpriteRenderer[] jungleSprites;

    private bool isJungle = false;

    private void Awake()
    {
        // Children are gathered once here, so sprites added under the jungle later are never
        // faded.
        jungleSprites = jungle.GetComponentsInChildren<SpriteRenderer>();

        foreach (var s in jungleSprites)
        {
            s.Fade(0);
        }
    }

    public void EnableJungle()
    {
        if (isJungle) return;
        isJungle = true;

        foreach (var s in jungleSprites)
        {
            s.DOFade(1, jungleFadingTime);
        }
    }

    public void DisableJungle()
    {
        if (!isJungle) return;
        isJungle = false;

        foreach (var s in jungleSprites)
        {
            s.DOFade(0, jungleFadingTime);
        }
    }
}
