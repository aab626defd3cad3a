using System;
using System.Collections.Generic;
using System.Linq;

public static class Extension_String
{
    /// <summary>
    /// Splits on the whole separator and trims each part; empty parts are kept, so
    /// "Platform Set 3".SplitTrim("Platform Set ") gives "", "3".
    /// </summary>
    public static string[] SplitTrim(this string str, string separator)
        => str.Split(new[] { separator }, StringSplitOptions.None).Select(s => s.Trim()).ToArray();

    public static string FirstCharToUpper(this string str)
        => string.IsNullOrEmpty(str) ? str : char.ToUpper(str[0]) + str.Substring(1);

    public static string SumAsString<T>(this IEnumerable<T> items, string separator)
        => string.Join(separator, items);

    public static string Replace(this string str, string oldValue, int newValue)
        => str.Replace(oldValue, newValue.ToString());
}
