/*
 * Plays sprite-frame effects from pooled instances of one prefab. The static Play overloads load
 * the prefab when needed, take a pooled instance, and set its scale, name, position and rotation.
 * A coroutine then shows each frame of the named set for interval seconds and deactivates the
 * object after the last frame. In the editor, LoadEffect previews the first frame when the name
 * changes.
 */
using System.Collections;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

public class EffectAnimator : SerializedMonoBehaviour
{
    /// <summary>
    /// Shared by every call. It is loaded from Resources only while still unset.
    /// </summary>
    private static EffectAnimator prefab;

    private const int initialCount = 15;

    [SerializeField] private bool useMultiple;
    [OnValueChanged("LoadEffect"), ValueDropdown("GetEffectNames"), DisableIf("useMultiple")]
    [SerializeField] private string effectName;
    [EnableIf("useMultiple")] [SerializeField] private List<string> effectNames;

    [SerializeField] private float interval = 0.1f;
    [SerializeField] private SpriteRenderer spriteRenderer;

    private bool isInitialized;
    private List<Sprite[]> spriteSets;

    public static void TryLoad()
    {
        // TryLoad runs at the start of every static Play, so the first call to play anything does
        // the loading.
        prefab = !prefab ? Resources.Load<EffectAnimator>("Prefabs/Effect Animator") : prefab;
        Pooling.TryAddPrefab(prefab, initialCount);
    }

    /// <summary>
    /// The rotation overload already sets scale to one; this overload sets it again.
    /// </summary>
    public static EffectAnimator Play(string effectName, Vector3 position)
    {
        var animator = Play(effectName, position, Quaternion.identity);
        animator.transform.localScale = Vector3.one;

        return animator;
    }

    public static EffectAnimator Play(string effectName, Vector3 position, Vector3 scale)
    {
        var animator = Play(effectName, position, Quaternion.identity);
        animator.transform.localScale = scale;

        return animator;
    }
    
    public static EffectAnimator Play(string effectName, Vector3 position, Quaternion rotation)
    {
        return Play(effectName, position, rotation, Vector3.one);
    }

    public static EffectAnimator Play(string effectName, Vector3 position, Quaternion rotation, Vector3 scale)
    {
        TryLoad();
        var animator = Pooling.GetPooledObject(prefab);
        animator.transform.localScale = scale;
        // interval is looked up only when the name changes. A reused instance that last played the
        // same effect keeps its current interval.
        if (animator.effectName != effectName)
        {
            animator.effectName = effectName;
            animator.interval = EffectTable.GetEffect(effectName).interval;
        }
        animator.transform.position = position;
        animator.transform.rotation = rotation;
        animator.Play();

        return animator;
    }

    public void Play()
    {
        // Stopping first makes a replay restart from frame 0 instead of running two sequences on
        // one renderer.
        StopAllCoroutines();
        gameObject.SetActive(true);
        StartCoroutine(Playing());
    }

    private IEnumerator Playing()
    {
        // The wait is built once from interval. For example, 8 frames at 0.1 s end about 0.8 s
        // after the start.
        var wait = new WaitForSeconds(interval);

        Sprite[] sprites;

        if (!useMultiple)
        {
            sprites = EffectSet.GetEffect(effectName);
        }
        else
        {
            sprites = EffectSet.GetEffect(effectNames.Random());
        }

        for (int i = 0; i < sprites.Length; i++)
        {
            spriteRenderer.sprite = sprites[i];
            yield return wait;
        }

        gameObject.SetActive(false);
    }

    /// <summary>
    /// With useMultiple, the loop keeps only the last name's sprites, so the preview shows the
    /// first frame of the last listed effect.
    /// </summary>
    private void LoadEffect()
    {
        Sprite[] sprites = null;
        if (!useMultiple)
        {
            sprites = EffectSet.GetEffect(effectName);
        }
        else
        {
            for (int i = 0; i < effectNames.Count; i++)
            {
                sprites = EffectSet.GetEffect(effectNames[i]);
            }
        }

        spriteRenderer.sprite = sprites[0];
    }

    private List<string> GetEffectNames()
    {
        return NamingTable.GetEffectNames();
    }
}
