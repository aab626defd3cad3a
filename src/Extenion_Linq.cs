/*
 * Collection helpers: a dictionary lookup that logs an error and returns default instead of
 * throwing, plus ForEach, IndexOf and boolean Any/All over any sequence.
 */
using System.Collections.Generic;

public static class Extenion_Linq
{
    public static TValue Get<TKey, TValue>(this Dictionary<TKey, TValue> dic, TKey key)
    {
        // A null key is caught first, since ContainsKey throws on null.
        if (key == null)
        {
            Debug.LogError("Key가 Null임");
            return default(TValue);
        }
        if (dic.ContainsKey(key) == false)
        {
            // Fill tints the missing key white in editor logs.
            Debug.LogError($"딕셔너리에 \"{key.ToString().Fill("White")}\" 이(가) 존재하지 않음");
            return default(TValue);
        }

        return dic[key];
    }

    public static void ForEach<T>(this IEnumerable<T> enumeration, System.Action<T> action)
    {
        foreach (T item in enumeration)
            action(item);
    }

    /// <summary>
    /// Returns index of element or -1 if not found.
    /// </summary>
    public static int IndexOf<T>(this IEnumerable<T> source, T value)
    {
        // Counts positions while enumerating; for [4, 7, 7] and 7 it returns 1, the first match.
        int index = 0;
        // The default comparer uses IEquatable<T> or Equals, so null items compare without
        // throwing.
        var comparer = EqualityComparer<T>.Default;
        foreach (T item in source)
        {
            if (comparer.Equals(item, value)) return index;
            index++;
        }
        return -1;
    }

    /// <summary>
    /// or
    /// </summary>
    public static bool Any(this IEnumerable<bool> list)
    {
        // Stops at the first true; an empty sequence gives false.
        foreach (var isTrue in list)
            if (isTrue)
                return true;

        return false;
    }

    /// <summary>
    /// and
    /// </summary>
    public static bool All(this IEnumerable<bool> list)
    {
        // Stops at the first false; an empty sequence gives true.
        foreach (var isTrue in list)
            if (!isTrue)
                return false;

        return true;
    }
}
