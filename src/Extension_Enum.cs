/*
 * Parses a string into enum T by exact, case-sensitive name match, throwing when no name matches.
 */
using System;
using UnityEngine;

public static class Extension_Enum
{
    public static T ParseEnum<T>(this string str)
    {
        string[] names = Enum.GetNames(typeof(T));
        Array values = Enum.GetValues(typeof(T));
        // GetNames and GetValues share ordering, so index i pairs each name with its value.
        for (int i = 0; i < names.Length; i++)
            if (names[i] == str)
                return (T)values.GetValue(i);

        throw new Exception($"Can't Find {str.Fill("Yellow")}");
    }
}
