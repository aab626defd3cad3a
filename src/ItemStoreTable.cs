/*
 * Serves store item data and random buff ids from the serialized lists of a singleton asset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Field;
using Sirenix.OdinInspector;
using UnityEngine;

public class ItemStoreTable : SingletonScriptableObject<ItemStoreTable>
{
    [TableList]
    [SerializeField]
    private List<StoreItemData> datas = null;

    [SerializeField]
    private List<string> randomBuffIds = null;

    public static IEnumerable<string> GetItemIds() =>
        instance.datas.Select(d => d.id);

    public static IEnumerable<string> GetRandomBuffIds() =>
        instance.randomBuffIds;

    /// <summary>
    /// Searches linearly and returns the first entry whose id matches; an unknown id throws.
    /// </summary>
    public static StoreItemData GetItemData(string id)
    {
        foreach (var data in instance.datas)
            if (data.id == id)
                return data;
        throw new Exception("Can't Find " + id);
    }
}
