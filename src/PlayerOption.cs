/*
 * Exposes designer-tuned values from a singleton ScriptableObject as static properties, all in
 * minutes: the gem and gold rewarded-ad cooldowns and the mini-game ticket recycle period.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class PlayerOption : SingletonScriptableObject<PlayerOption> 
{
    #region Inspector
    // Ad
    [SerializeField, Header("Ad"), SuffixLabel("/min")]
    int m_adGemCooltime = 30;
    [SerializeField, SuffixLabel("/min")]
    int m_adGoldCooltime = 10;

    // MiniGame
    [SerializeField, Header("MiniGame"), SuffixLabel("/min")]
    int m_ticketRecyclePeriod = 10;


    #endregion

    #region Static
    /// <summary>
    /// These are read from the asset on every access, so an edited value applies to the next
    /// cooldown that starts.
    /// </summary>
    public static int adGemCooltime => instance.m_adGemCooltime;
    /// <summary>
    /// Exposes the gold ad cooldown.
    /// </summary>
    public static int adGoldCooltime => instance.m_adGoldCooltime;

    public static int ticketRecyclePeriod => instance.m_ticketRecyclePeriod;

    #endregion
}
