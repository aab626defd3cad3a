/*
 * Holds buff definitions in three inspector lists and a name-keyed icon dictionary built from a
 * sprite list. Static lookups go through the singleton instance: GetBuffDatas chains the "Else",
 * skin and store lists in that order, and GetBuffData and GetBuffIds both walk that sequence,
 * while GetSkinBuffIds reads only the skin list. Icons resolve only through the baked dictionary,
 * so Bake has to run again after the sprite list changes.
 */
using Sirenix.OdinInspector;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BuffTable : SingletonScriptableObject<BuffTable>
{
    #region InspectorHiddens
    [TableList]
    [Header("Store")]
    [SerializeField]
    private List<BuffData> storeBuffs;

    [TableList]
    [Header("Skin")]
    [SerializeField]
    private List<BuffData> skinBuffs;

    [TableList]
    [Header("Else")]
    [SerializeField]
    private List<BuffData> datas;

    [SerializeField]
    private List<Sprite> buffSprites;

    /// <summary>
    /// Filled only by Bake; GetBuffIcon never reads the sprite list itself.
    /// </summary>
    [SerializeField]
    private Dictionary<string, Sprite> bakedBuffSprites;
    #endregion

    [Button]
    void Bake()
    {
        // Add throws on two sprites with the same name. The source list is kept, so a later bake
        // rebuilds the dictionary from every icon.
        bakedBuffSprites = new Dictionary<string, Sprite>();
        foreach (var icon in buffSprites)
        {
            bakedBuffSprites.Add(icon.name, icon);
        }
    }

    private static IEnumerable<BuffData> GetBuffDatas()
    {
        for (int i = 0; i < instance.datas.Count; i++)
            yield return instance.datas[i];
        for (int i = 0; i < instance.skinBuffs.Count; i++)
            yield return instance.skinBuffs[i];
        for (int i = 0; i < instance.storeBuffs.Count; i++)
            yield return instance.storeBuffs[i];
    }

    public static Sprite GetBuffIcon(string id)
    {
        return instance.bakedBuffSprites.Get(id);
    }

    public static BuffData GetBuffData(string buffId)
    {
        foreach (var data in GetBuffDatas())
        {
            if (data.buffId == buffId)
            {
                return data;
            }
        }
        // Reached only when no list holds an entry with this id.
        throw new Exception("Can't Find " + buffId);
    }

    public static List<string> GetBuffIds()
    {
        return GetBuffDatas().Select(d => d.buffId).ToList();
    }

    public static List<string> GetSkinBuffIds()
    {
        return instance.skinBuffs.Select(d => d.buffId).ToList();
    }
}
