/*
 * Maps a champion name to its skin names and each skin to a ChampionAnimator prefab; both lookups
 * index the nested dictionary directly, so an unknown champion or skin throws
 * KeyNotFoundException.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ChampionAnimatorTable : SingletonScriptableObject<ChampionAnimatorTable>
{
    [SerializeField]
    private Dictionary<string, Dictionary<string, ChampionAnimator>> skinPrefabs;

    public static List<string> GetSkinIds(string championName)
    {
        return instance.skinPrefabs[championName].Keys.ToList();
    }

    public static ChampionAnimator GetSkinPrefab(string championName, string skinName)
    {
        return instance.skinPrefabs[championName][skinName];
    }
}
