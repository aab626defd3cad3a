/*
 * Sets a SpriteRenderer's alpha, keeping its RGB, by copying and reassigning the color.
 */
using UnityEngine;

public static class Extension_SpriteRenderer
{
    public static void Fade(this SpriteRenderer sr, float a)
    {
        Color color = sr.color;
        color.a = a;
        sr.color = color;
    }
}
