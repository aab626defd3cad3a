/*
 * Button and Text helpers; ColorBlock is a struct, so it is copied, changed and assigned back.
 */
using UnityEngine;
using UnityEngine.UI;

public static class Extension_UI
{
    public static void SetNormalColor(this Button button, Color color)
    {
        ColorBlock cb = button.colors;
        cb.normalColor = color;
        button.colors = cb;
    }

    public static void SetInt(this Text text, int value)
    {
        text.text = value.ToString();
    }
}
