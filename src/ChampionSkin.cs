/*
 * Models one champion skin as a product, optionally carrying a buff. A default skin starts owned
 * and has no price. Others are bought with a credit parsed from table data and charged through the
 * player for that champion. Name and content texts are looked up under keys prefixed with the
 * champion id.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public class ChampionSkin : Product, ISave
{
    [ShowInInspector] public bool isPurchased { get; private set; }
    public string championId { get; private set; }
    public Buff buff { get; private set; }
    public bool hasBuff { get; private set; }

    private Credit price;
    private Player player;
    private ChampionSkinData data;

    public ChampionSkin(Player player, string championId, ChampionSkinData data) : base(data.skinId)
    {
        this.player = player;
        this.data = data;
        this.championId = championId;
        hasBuff = data.hasBuff;
        if(data.hasBuff)
        {
            buff = new Buff(data.buffId);
        }
        // A default skin never gets a price. That is fine because CanPurchased checks ownership
        // first and stops before HasCredit.
        if(data.isDefaultSkin)
            isPurchased = true;
        else
            price = Credit.Parse(data.price);

        OnPurchased += () =>
        {
            isPurchased = true;
            player.SpendCredit(price, championId);
        };
    }

    public override string GetName()
    {
        // Keys are the champion id, an underscore, then the skin id, so skins of different
        // champions can share ids.
        return Translator.GetText(championId + "_" + id);
    }

    public override string GetContent()
    {
        return Translator.GetText(championId + "_" + contentId);
    }

    public override bool CanPurchased()
    {
        return !isPurchased && player.HasCredit(price, championId);
    }
    public bool HasBuff() { return data.hasBuff; }
    public override Credit GetPrice() { return price; }

    public string GetIdentifier()
    {
        return id;
    }

    /// <summary>
    /// Only ownership is saved, as a single JSON boolean.
    /// </summary>
    public JSONObject ToSaveData()
    {
        return new JSONObject(isPurchased);
    }

    public void FromSaveData(JSONObject json)
    {
        isPurchased = json.b;
    }
}
