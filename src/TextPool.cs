/*
 * Floats pooled Text labels with effects set in the inspector. TextPool takes a Text from a
 * GameObjectPool, sets its string and position, and passes it to one ITextEffect. The effect
 * classes scale, fade or randomly offset the text. TextEffect_Multiple runs several effects in
 * array order in the same frame and deactivates the text after its duration.
 */
using System;
using UnityEngine;
using Sirenix.OdinInspector;
using UnityEngine.UI;
using DG.Tweening;

public interface ITextEffect
{
    void Effect(Text text);
}

[Serializable]
public partial class TextEffect_Multiple : ITextEffect
{
    [SerializeField]
    private float during;

    [SerializeField]
    private ITextEffect[] effects;

    /// <summary>
    /// Runs every effect at once; after during the text is hidden, which returns it to its pool.
    /// </summary>
    public void Effect(Text text)
    {
        foreach (var effect in effects)
            effect.Effect(text);
        // The tween from 0 to 1 does nothing on each step and only serves as a timer lasting
        // during seconds.
        DOTween.To(() => 0f, _ => { }, 1f, during).OnComplete(() => text.gameObject.SetActive(false));
    }
}

[Serializable]
public class TextEffect_Scale : ITextEffect
{
    [SerializeField]
    private float during;

    [SerializeField]
    private float src = 1.0f;
    [SerializeField]
    private float dst = 1.0f;

    public void Effect(Text text)
    {
        var originScale = text.transform.localScale;
        text.transform.localScale = originScale * src;
        // The scale snaps back to originScale when the tween ends, so a reused text doesn't
        // compound src. For example, src 0.5 and dst 1.5 on scale 1 animates from 0.5 to 1.5, then
        // returns to 1.
        text.transform.DOScale(originScale * dst, during).OnComplete(() => text.transform.localScale = originScale);
    }
}

[Serializable]
public class TextEffect_Alpha : ITextEffect
{
    [SerializeField]
    private float during;

    [SerializeField]
    [Range(0.0f, 1.0f)]
    private float src = 1.0f;
    [SerializeField]
    [Range(0.0f, 1.0f)]
    private float dst = 1.0f;

    public void Effect(Text text)
    {
        text.Fade(src);
        text.DOFade(dst, during);
    }
}

[Serializable]
public class TextEffect_RandomPosition : ITextEffect
{
    [SerializeField]
    private Vector2 range = Vector2.one;

    public void Effect(Text text)
    {
        // The float Random.Range includes both ends, so each axis moves between 0 and range in the
        // positive direction only, and z stays the same.
        var appendPosition = new Vector3(UnityEngine.Random.Range(0f, range.x), UnityEngine.Random.Range(0f, range.y));
        text.transform.position += appendPosition;
    }    
}

public class TextPool : SerializedMonoBehaviour
{
    [SerializeField]
    private Transform textHolder;

    [SerializeField]
    private Text textPrefab;

    [SerializeField]
    private int preSpawnCount = 5;

    [SerializeField]
    private ITextEffect effect;

    private GameObjectPool<Text> pool;

    private void Awake()
    {
        pool = new GameObjectPool<Text>(textPrefab, preSpawnCount, textHolder);
    }

    [Button]
    public void Float(string context) => Float(context, transform.position);
    public void Float(string context, Vector3 position)
    {
        var txt = pool.GetPooledObject();
        txt.text = context;
        txt.transform.position = position;
        // The effect runs after the position is set, so the random offset starts from the
        // requested position each time rather than from where the reused text last was.
        effect?.Effect(txt);
    }
}
