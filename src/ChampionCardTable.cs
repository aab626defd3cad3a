/*
 * Stores purchasable champion cards with price, default flag, quest id and purchase conditions;
 * every lookup scans the singleton's list by id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sirenix.OdinInspector;
using UnityEngine;

[Serializable]
public class ChampionCardData
{
    [Serializable]
    public class PurchaseConditionData
    {
        [ValueDropdown("GetChampionIds")]
        public string championId;
        public Tier  tier;

        List<string> GetChampionIds()
        {
            // Offers every card id except the one this condition currently holds.
            return ChampionCardTable.GetChampionIds().Where(id => id != championId).ToList();
        }
    }

    public string id;
    public string contentId;
    [HideIf("isDefaultChampion", true)]
    public int price;
    public bool isDefaultChampion;
    public string questId;

    [TableList]
    public List<PurchaseConditionData> purchaseConditions = new List<PurchaseConditionData>();
}

public class ChampionCardTable : SingletonScriptableObject<ChampionCardTable>
{
    [SerializeField]
    private List<ChampionCardData> datas;

    public static List<string> GetChampionIds()
    {
        return instance.datas.Select(data => data.id).ToList();
    }

    public static List<ChampionCardData> GetDatas()
    {
        // Returns the stored list itself, so callers that add or remove entries change the table.
        return instance.datas;
    }

    public static ChampionCardData GetData(string id)
    {
        // SingleOrDefault throws InvalidOperationException when two cards share the id; a missing
        // id yields null and the exception below.
        var data = instance.datas.Where(d => d.id == id).SingleOrDefault();
        if (data == null)  throw new Exception("Not Contain's Key " + id);
        return data;
    }
}
