/*
 * Holds per-tier tuning rows and theme colors in a singleton asset; the static getters index rows
 * by the tier's integer value minus one.
 */
using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

//타일에 들어있을 코인량, 몬스터 생성 확률이 고려된 수치입니다.

[Serializable]
public class TierData
{
    [TableColumnWidth(90)] public string tierName;

    [TableColumnWidth(90), Range(0, 1)] public float disCoinRate;

    [TableColumnWidth(60)] public int resCoin;

    [TableColumnWidth(60)] public int adGold;
}

public class TierTable : SingletonScriptableObject<TierTable>
{
    [SerializeField] private SortedDictionary<Tier, Color> themeColors; //배경의 색상입니다.


    [TableList()] [SerializeField] private List<TierData> tierDatas;

    public static float GetDisCoinRate(Tier tier)
    {
        // Rows must be ordered by tier starting from value 1: a tier with value 3 reads
        // tierDatas[2], and value 0 would index -1 and throw.
        return instance.tierDatas[(int) tier - 1].disCoinRate;
    }

    public static Color GetColor(Tier tier)
    {
        return instance.themeColors[tier];
    }

    public static int GetResCoin(Tier tier)
    {
        return instance.tierDatas[(int) tier - 1].resCoin;
    }

    public static int GetAdGold(Tier tier)
    {
        return instance.tierDatas[(int) tier - 1].adGold;
    }
}
