/*
 * Scrolls a group of background sprites against the main camera's horizontal position for a
 * parallax effect, using the width of one sprite as the repeat length.
 */
using UnityEngine;

public class ScrollingBackground : MonoBehaviour
{
    [SerializeField, Range(0f, 1f)]
    private float rate;
    [SerializeField]
    private Transform backgrounds;

    [SerializeField]
    private SpriteRenderer left;

    private Transform target;

    private float width;

    /// <summary>
    /// Width is measured once from the left sprite's world bounds, so later scaling isn't picked
    /// up.
    /// </summary>
    private void Awake()
    {
        var _left = left.bounds.min.x;
        var right = left.bounds.max.x;

        this.width = right - _left;
        this.target = Camera.main.transform;
    }

    private void FixedUpdate()
    {
        float x;

        // The camera x wraps at width/rate and is scaled by -rate, so the offset stays between 0
        // and -width; e.g. width 10, rate 0.5, camera at 25 gives 25 % 20 = 5, then -2.5.
        x = target.transform.position.x % (width / rate);
        x *= -rate;
        backgrounds.transform.localPosition = new Vector2(x, backgrounds.transform.localPosition.y);
    }
}
