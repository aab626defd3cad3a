/*
 * Picks a random buff for a jungle monster tier from weighted per-tier lists.
 */
using Sirenix.OdinInspector;
using System;
using System.Linq;
using UnityEngine;

public class JungleMonsterTable : SingletonScriptableObject<JungleMonsterTable>
{
    #region Data
    #region InspectorHidden
    [Header("Buff")]
    [FoldoutGroup("Buff")]
    [TableList]
    [SerializeField]
    private TierBuffDataKV[] buffDatas;
    #endregion

    [Serializable]
    public struct TierBuffDataKV
    {
        [TableColumnWidth(100, Resizable = true)]
        public Tier tier;
        [TableList]
        public BuffDataKV[] buffs;
    }

    [Serializable]
    public struct BuffDataKV
    {
        public string buffId;
        [Range(0, 1)]
        public float rate;
    }
    #endregion

    #region GetDatas
    public static Buff GetRandomBuff(Tier tier)
    {
        var sum = 0f;
        var random = UnityEngine.Random.Range(0f, 1f);
        // Single throws unless exactly one entry has this tier.
        var tierBuffData = instance.buffDatas.Where(t => t.tier == tier).Single();
        // sum is not reset between passes, so a roll above the total keeps adding rates. Example:
        // rates 0.3 and 0.5 with roll 0.6 return the second buff at 0.8; with roll 0.9 the first
        // pass ends at 0.8 and the second pass returns the first buff at 1.1.
        while (true)
        {
            foreach (var buffData in tierBuffData.buffs)
            {
                sum += buffData.rate;
                if (sum < random)
                    continue;

                return new Buff(buffData.buffId);
            }
        }
    }
    #endregion
}
