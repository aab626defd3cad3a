/*
 * Holds the coin and potion sprites and the gem, coin and potion prefabs. Each getter returns the
 * stored asset reference directly; nothing is instantiated here, so callers receive the prefab
 * itself.
 */
using UnityEngine;

public class ItemTable : SingletonScriptableObject<ItemTable>
{
    #region Sprite

    [Header("Sprite")]
    [SerializeField]
    private Sprite coinSprite;

    [SerializeField]
    private Sprite posionSprite;
    #endregion

    #region Prefabs
    [Header("Prefab")]
    [SerializeField]
    private Gem gem;

    [SerializeField]
    private Coin coin;

    [SerializeField]
    private Potion potion;
    #endregion

    public static Gem GetGem()
    {
        return instance.gem;
    }

    public static Coin GetCoin()
    {
        return instance.coin;
    }

    public static Potion GetPosion()
    {
        return instance.potion;
    }

    public static Sprite GetCoinSprite()
    {
        return instance.coinSprite;
    }

    public static Sprite GetPosionSprite()
    {
        return instance.posionSprite;
    }
}
