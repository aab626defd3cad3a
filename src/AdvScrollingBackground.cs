/*
 * Keeps one instance per resource name of a sprite background that fades in and out and scrolls
 * sideways with wrap-around. Load instantiates the prefab from Resources, leaves it inactive and
 * parents it to the main camera, and Enable and Disable then run the fades. While chasing the
 * camera, Update sets the local x to the camera's x scaled by -rate. SetX wraps that x by the
 * width of the center sprite.
 */
using DG.Tweening;
using Sirenix.OdinInspector;
using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public partial class AdvScrollingBackground : MonoBehaviour {
    [SerializeField]
    private bool chaseCamera = false;
    [SerializeField]
    private SpriteRenderer center = null;
    [SerializeField]
    private SpriteRenderer[] srs = null;

    [SerializeField]
    private float animatingTime = 1f;
    [Range(0, 1)]
    [SerializeField]
    private float rate = 1;

    /// <summary>
    /// Cache keyed by resource name; an entry whose object has been destroyed compares equal to
    /// null, so Load drops it and loads the prefab again.
    /// </summary>
    private static Dictionary<string, AdvScrollingBackground> backgrounds = new Dictionary<string, AdvScrollingBackground>();

    public static AdvScrollingBackground Enable(string bgName) {
        var bg = Load(bgName);
        bg.Enable();
        return bg;
    }

    public static AdvScrollingBackground Disable(string bgName) {
        var bg = Load(bgName);
        bg.Disable();
        return bg;
    }

    public static AdvScrollingBackground Load(string bgName) {

        if (backgrounds.ContainsKey(bgName)) {
            if (backgrounds[bgName] != null) {
                return backgrounds[bgName];
            } else {
                backgrounds.Remove(bgName);
            }
        }

        var prefab = Resources.Load<AdvScrollingBackground>(bgName);
        if (prefab == null) {
            throw new Exception(string.Format("Can't Find {0}", bgName));
        }

        var bg = Instantiate(prefab);
        // Left inactive so it only shows once Enable fades it in.
        bg.gameObject.SetActive(false);
        bg.ChaseCamera();

        backgrounds.Add(bgName, bg);

        return bg;
    }

    [Button]
    public void ChaseCamera() {
        chaseCamera = true;
        transform.SetParent(Camera.main.transform, false);
    }


    public void Enable() {
        foreach (var sr in srs) {
            sr.Fade(0);
        }

        gameObject.SetActive(true);
        foreach (var sr in srs) {
            sr.DOFade(1, animatingTime);
        }
    }

    public void Disable() {
        foreach (var sr in srs) {
            sr.DOFade(0, animatingTime);
        }
        // Deactivation waits the same animatingTime, so the fade-out can finish first.
        StartCoroutine(Extension_Coroutine.After(() => gameObject.SetActive(false), animatingTime));
    }

    private void Update() {
        if (chaseCamera) {
            SetX(Camera.main.transform.position.x * -rate);
        }
    }

    public void AddPosition(float addedX) {

        SetX(transform.position.x + (addedX * rate));
    }

    private void SetX(float posX) {
        float diff;
        diff = center.bounds.max.x - center.bounds.min.x;

        // Wraps by whole widths until x lies within three quarters of a width of zero. With a
        // center width of 10, posX 17 is above 7.5 and recurses with 7, which is placed; posX -9
        // becomes 1. A zero width skips wrapping.
        if (0 < diff && diff * 0.75f < posX) {
            SetX(posX - diff);
        } else if (0 < diff && posX < -diff * 0.75f) {
            SetX(posX + diff);
        } else {
            transform.SetLocalPosX(posX);
        }
    }
}
