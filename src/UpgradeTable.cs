/*
 * Looks up upgrade settings by id from a singleton asset. Main upgrades share a tiered price list
 * and a common per-level value step. Other upgrades carry their own max level, value and linear
 * price.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sirenix.OdinInspector;
using UnityEngine;

public class UpgradeData
{
    public string id;
    public bool isMainUpgrade;

    public Tier unlockTier;
    /// <summary>
    /// These four fields apply only when isMainUpgrade is false.
    /// </summary>
    [HideIf("isMainUpgrade", true)] public int maxLevel;

    [HideIf("isMainUpgrade", true)] public float value;

    [HideIf("isMainUpgrade", true)] public int initialPrice;
    [HideIf("isMainUpgrade", true)] public int priceStep;
}

public class UpgradeTable : SingletonScriptableObject<UpgradeTable>
{
    [TableList()] [SerializeField] private List<UpgradePrice> upgradePrices;

    [SerializeField] private float mainUpgradeValueStep = 0.015f;

    [TableList()] [SerializeField] private List<UpgradeData> upgradeDatas;

    public static IEnumerable<string> GetUpgradeIds()
    {
        return instance.upgradeDatas.Select(u => u.id);
    }

    public static Tier GetUnlockTier(string upgradeId)
    {
        return GetUpgradeData(upgradeId).unlockTier;
    }

    public static int GetUpgradeMaxLevel(string upgradeId)
    {
        var data = GetUpgradeData(upgradeId);
        if (data.isMainUpgrade)
        {
            // Main upgrades max out at the last price tier's dstLevel, so the list must end at the
            // highest level.
            return instance.upgradePrices.Last().dstLevel;
        }

        return data.maxLevel;
    }

    public static UpgradeData GetUpgradeData(string upgradeId)
    {
        foreach (var data in instance.upgradeDatas)
        {
            if (data.id == upgradeId) return data;
        }

        throw new Exception("Can't Find " + upgradeId);
    }

    public static float GetUpgradeValue(string upgradeId, int level)
    {
        var data = GetUpgradeData(upgradeId);
        if (data.isMainUpgrade)
        {
            // Value grows linearly, so level 4 gives 0.015 × 4 = 0.06 with the default step.
            return instance.mainUpgradeValueStep * level;
        }

        return data.value * level;
    }

    public static int GetUpgradePrice(string upgradeId, int level)
    {
        var data = GetUpgradeData(upgradeId);
        if (data.isMainUpgrade)
        {
            // Picks the first tier whose dstLevel reaches level, so tiers must be in ascending
            // order. With tiers 10 at 100 and 20 at 300, level 15 costs 300; a level past the last
            // tier throws.
            return instance.upgradePrices.Where(p => level <= p.dstLevel).First().price;
        }

        // An initial price of 100 and a step of 20 give 160 at level 3.
        return data.initialPrice + data.priceStep * level;
    }

    public struct UpgradePrice
    {
        [TableColumnWidth(100)] public int dstLevel;
        public int price;
    }
}
