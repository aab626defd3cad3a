/*
 * Lists, per champion, the skins with price, default flag and an optional buff picked from
 * BuffTable's skin buffs. GetSkinDatas finds the champion entry by a linear scan and hands back
 * its skin list.
 */
using Sirenix.OdinInspector;
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public struct ChampionSkinData
{
    public string skinId;
    [HideIf("isDefaultSkin", true)]
    public string price;
    public bool isDefaultSkin;

    /// <summary>
    /// Odin calls UpdateHasBuff when this changes; unchecking hasBuff nulls buffId so the hidden
    /// field keeps no stale buff.
    /// </summary>
    [OnValueChanged("UpdateHasBuff")]
    public bool hasBuff;
    [ShowIf("hasBuff", true)]
    [ValueDropdown("GetBuffIds")]
    public string buffId;

    List<string> GetBuffIds()
    {
        return BuffTable.GetSkinBuffIds();
    }

    void UpdateHasBuff()
    {
        if (!hasBuff) buffId = null;
    }
}

public class ChampionSkinTable : SingletonScriptableObject<ChampionSkinTable>
{
    public const string DefaultSkinId = "normal";

    #region Inspector
    [Serializable]
    public struct ChampionSkinDataKV
    {
        [TableColumnWidth(70, Resizable = true)]
        public string championId;

        [TableList]
        public List<ChampionSkinData> skins;
    }

    [TableList]
    [SerializeField]
    private List<ChampionSkinDataKV> champions;
    #endregion

    public static List<ChampionSkinData> GetSkinDatas(string championId)
    {
        // GetChampion returns a struct copy, but skins is a List reference, so the returned list
        // is the one stored in the table.
        return GetChampion(championId).skins;
    }

    private static ChampionSkinDataKV GetChampion(string championId)
    {
        // The first entry with a matching id wins; a missing id throws.
        foreach (var champion in instance.champions)
        {
            if (champion.championId == championId)
            {
                return champion;
            }
        }
        throw new Exception("Can't Find " + championId);
    }
}
