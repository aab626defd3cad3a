/*
 * Color helpers: interpolation in HSV space, alpha changes on colors and UI graphics, and
 * rich-text color tags that are added only in the editor.
 */
using UnityEngine;
using UnityEngine.UI;

public static class Extension_Color
{
	public static Color HSBLerp(this Color src, Color dst, float t)
	{
		float s_h, s_s, s_b;
		Color.RGBToHSV(src, out s_h, out s_s, out s_b);

		float d_h, d_s, d_b;
		Color.RGBToHSV(dst, out d_h, out d_s, out d_b);

		// Hue is lerped directly, so red-ish 0.95 to 0.05 passes through 0.5 (cyan) instead of
		// wrapping around.
		float h = Mathf.Lerp(s_h, d_h, t);
		float s = Mathf.Lerp(s_s, d_s, t);
		float b = Mathf.Lerp(s_b, d_b, t);

		return Color.HSVToRGB(h, s, b);
	}

	public static void Fade(this Graphic graphic, float a)
	{
		graphic.color = graphic.color.Alpha(a);
	}

	/// <summary>
	/// Color is a struct, so this edits a copy and the caller's value is unchanged.
	/// </summary>
	public static Color Alpha(this Color color, float a)
	{
		color.a = a;
		return color;
	}

	public static string Fill(this string text, string color)
	{
		// Outside the editor the text is returned without tags.
		if (Application.isEditor)
			return $"<color={color}>{text}</color>";
		else
			return text;
	}

	public static string Fill(this string text, Color color)
	{
		// ToHtmlStringRGBA gives eight hex digits, so white becomes "#FFFFFFFF".
		var result = $"#{ColorUtility.ToHtmlStringRGBA(color)}";
		return text.Fill(result);
	}
}
