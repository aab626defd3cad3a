/*
 * Shows a random sprite from the list each time the object is enabled. An inspector button steps
 * through the list in order. The renderer is cached in a hidden serialized field that Reset fills,
 * with a lookup used if that field is empty.
 */
using UnityEngine;
using Sirenix.OdinInspector;

[RequireComponent(typeof(SpriteRenderer))]
public class RandomSprite : MonoBehaviour
{
    [SerializeField]
    private Sprite[] sprites;

    [HideInInspector]
    [SerializeField]
    private SpriteRenderer _sr;
    SpriteRenderer sr
    {
        get
        {
            if (_sr == null)
            {
                _sr = GetComponent<SpriteRenderer>();
            }
            return _sr;
        }
    }
    void Reset()
    {
        _sr = GetComponent<SpriteRenderer>();
    }
    void OnEnable()
    {
        sr.sprite = sprites.Random();
    }

    int index = 0;
    [Button]
    void Next()
    {
        // The index is incremented before it is read, so the first press shows sprites[1]. With 3
        // sprites, presses cycle 1, 2, 0.
        sr.sprite = sprites[++index % sprites.Length];
    }
}
