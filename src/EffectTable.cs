/*
 * Maps effect names to a playback interval, falling back to defaultInterval for names not in the
 * table.
 */
using Sirenix.OdinInspector;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class EffectOption
{
    public string name;
    public float interval = 0.05f;
}

public class EffectTable : SingletonScriptableObject<EffectTable>
{
    [TableList]
    [SerializeField]
    private List<EffectOption> effects;

    [SerializeField]
    private float defaultInterval = 0.05f;

    public static EffectOption GetEffect(string effectName)
    {
        // Two effects with the same name make SingleOrDefault throw.
        var option = instance.effects.Where(e => e.name == effectName).SingleOrDefault();
        // The fallback is a fresh object with a null name, so changes to it never reach the table.
        if (option == null) return new EffectOption() { interval = instance.defaultInterval };
        return option;
    }

    public static List<string> GetEffectNames()
    {
        return GetEffectNames_().ToList();
    }

    /// <summary>
    /// Lazy iterator; GetEffectNames copies it into a new list on each call.
    /// </summary>
    private static IEnumerable<string> GetEffectNames_()
    {
        foreach (var effect in instance.effects)
        {
            yield return effect.name;
        }
    }
}
