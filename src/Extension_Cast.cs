/*
 * String and byte conversions: number parsing that throws on failure and UTF-8 encoding in both
 * directions.
 */
using System;

public static class Extension_Cast
{
    public static int ToInt(this string str)
    {
        int result;
        // TryParse reads with the current culture, so accepted formats can vary by device locale.
        bool isSuccess = int.TryParse(str, out result);

        // Failure throws a plain Exception carrying the input text instead of returning a default.
        if (!isSuccess)
            throw new Exception($"{str} can't parse to int");

        return result;
    }

    public static float ToFloat(this string str)
    {
        float result;
        // The decimal separator follows the current culture, so "1,5" and "1.5" parse differently
        // across locales.
        bool isSuccess = float.TryParse(str, out result);

        if (!isSuccess)
            throw new Exception($"{str} can't parse to float");

        return result;
    }

    public static byte[] ToByteArray(this string str) => System.Text.Encoding.UTF8.GetBytes(str);

    public static string ConvertToString(this byte[] bytes) => System.Text.Encoding.UTF8.GetString(bytes);

    /// <summary>
    /// Minutes and seconds, e.g. 125 seconds gives "02:05".
    /// </summary>
    public static string ToStringMS(this TimeSpan span) => $"{(int)span.TotalMinutes:00}:{span.Seconds:00}";
}
