using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// A black overlay kept across scenes: Change fades it in (toDark) or out on unscaled time, and
/// LoadScene switches the scene through SceneLoader, which fades around the load.
/// </summary>
public class DarkChange : AdvSingletonComponent<DarkChange>
{
    private CanvasGroup canvasGroup;

    protected override void Initialize()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        if (canvasGroup == null)
            canvasGroup = gameObject.AddComponent<CanvasGroup>();
        canvasGroup.alpha = 0f;
    }

    public static void LoadScene(string sceneName, Action OnComplete = null)
        => SceneLoader.LoadScene(sceneName, OnComplete);

    public static void Change(bool toDark, float duration)
    {
        var group = instance.canvasGroup;
        group.blocksRaycasts = toDark;
        group.DOFade(toDark ? 1f : 0f, duration).SetUpdate(true);
    }
}
