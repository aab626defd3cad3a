/*
 * Exposes two inspector-edited name lists, projectile and effect names, returning the stored lists
 * themselves so callers share them.
 */
using System.Collections.Generic;
using UnityEngine;

public class NamingTable : SingletonScriptableObject<NamingTable>
{
    [Header("Projectile")]
    [SerializeField]
    private List<string> projectimeNames;

    [Header("Effect")]
    [SerializeField]
    private List<string> effectNames;

    public static List<string> GetProjectileNames()
    {
        return instance.projectimeNames;
    }

    public static List<string> GetEffectNames()
    {
        return instance.effectNames;
    }
}
