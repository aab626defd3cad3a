/*
 * Random picks: uniform from any sequence, or weighted from a dictionary mapping items to integer
 * weights.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Extension_Random
{
    public static T Random<T>(this IEnumerable<T> array)
    {
        int r = UnityEngine.Random.Range(0, array.Count());
        return array.ElementAt(r);
    }

    public static T Random<T>(this Dictionary<T, int> dic)
    {
        int sum = dic.Values.Sum();
        // Weights {a:1, b:3}: sum 4, rand in 1..4; rand 1 returns a, and 2 to 4 return b.
        int rand = UnityEngine.Random.Range(1, sum + 1);

        foreach (KeyValuePair<T, int> kv in dic)
        {
            rand -= kv.Value;
            if (rand <= 0)
                return kv.Key;
        }

        throw new System.Exception($"...? Sum = {sum}, Rand = {rand}");
    }
}
