/*
 * Models one champion the player can own: its tier, gold, upgrades, skins, unlock conditions, high
 * score and best clear times, sold as a product for gems. The constructor builds upgrades and
 * skins from static tables and routes gold, upgrade and tier changes into the product's OnUpdate
 * through ForceUpdate. Purchase conditions are built later, when the player raises
 * OnInitializeChampions, because each one looks up another champion. Stage clears and records
 * raise the tier and announce it through the static Event_NewTier. ToSaveData and FromSaveData
 * write and read the JSON form.
 */
using UnityEngine;
using System.Linq;
using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;

public class ChampionCard : Product, ISave
{
    public enum AdGoldState
    {
        AVAILABLE,
        EARLY,
        NOT_PREPARED,
        NOT_PURCHASED,
    }

    /// <summary>
    /// Tracks one rule of the form "champion X must reach tier T". It watches that champion's tier
    /// until the rule is met.
    /// </summary>
    public class PurchaseCondition
    {
        private ChampionCardData.PurchaseConditionData data;
        private ChampionCard targetChampion;

        public event Action OnClear;

        public Tier tier { get { return data.tier; } }
        public string championId { get { return data.championId; } }
        public bool isCleared { get; private set; }

        /// <summary>
        /// Checks the rule right away. It subscribes only if the rule is still open, so a condition
        /// that is already met never raises OnClear.
        /// </summary>
        public PurchaseCondition(Player player, ChampionCardData.PurchaseConditionData data)
        {
            this.data = data;
            targetChampion = player.GetChampion(championId);
            isCleared = tier <= targetChampion.tier;
            if(!isCleared)
                targetChampion.OnUpdateTier += CheckClearFlag;
        }

        /// <summary>
        /// The handler removes itself the first time the tier reaches the target, so OnClear fires
        /// at most once.
        /// </summary>
        private void CheckClearFlag(Tier tier)
        {
            isCleared = this.tier <= tier;
            if(isCleared)
                targetChampion.OnUpdateTier -= CheckClearFlag;

            if(isCleared && OnClear != null)
                OnClear();
        }
    }

    /// <summary>
    /// Static, so one listener hears every champion's tier rises from ClearTierStage and NewRecord.
    /// </summary>
    public static event Action<ChampionCard, Tier> Event_NewTier;
    public event Action<Tier> OnUpdateTier;
    
    [ShowInInspector] private Credit gold_;
    [ShowInInspector] public Updatable<Tier> tier;

    public Credit gold
    {
        get
        {
            return gold_;
        }
        set
        {
            gold_ = value;
        }
    }

    [ShowInInspector] public Dictionary<string, Upgrade> upgrades { get; private set; }
    public List<ChampionSkin> skins { get; private set; }
    public List<PurchaseCondition> purchaseConditions { get; private set; }
    [ShowInInspector] public int highScore { get; private set; }

    [ShowInInspector] public bool isPurchased { get; private set; }
    public Credit adGold { get { return Credit.Gold(TierTable.GetAdGold(tier)); } }
    private Credit price;

    public Dictionary<Tier, TimeSpan> bestTime { get; private set; }

    private Player player;
    private ChampionCardData data;

    public TimeSpan remainingAdGoldTime { get { return player.remainingAdGoldTime; } }

    /// <summary>
    /// The order matters here: isPurchased must be settled before tier is created, because the
    /// starting tier depends on it.
    /// </summary>
    public ChampionCard(Player player, ChampionCardData data) : base(data.id)
    {
        this.data = data;
        this.player = player;
        gold = Credit.Gold(0);
        gold.OnUpdate += ForceUpdate;
        gold.OnUpdate += ()=>{Debug.Log("Update Gold ", gold.value);};
        price = Credit.Gem(data.price);
        // Debug builds replace the gem price with zero.
        if(Debug.isDebugBuild)
        {
            Debug.Log("디버그 빌드");
            price = Credit.Gem(0);
        }

        //Initialize Upgrades
        upgrades = new Dictionary<string, Upgrade>();
        foreach(var upgradeId in UpgradeTable.GetUpgradeIds())
        {
            Upgrade upgrade = new Upgrade(this, upgradeId);
            upgrade.OnUpdate += ForceUpdate;
            upgrades.Add(upgradeId, upgrade);
        }

        //Initialize Skins
        skins = new List<ChampionSkin>();
        foreach(var skinData in ChampionSkinTable.GetSkinDatas(data.id))
        {
            skins.Add(new ChampionSkin(player, data.id, skinData));
        }

        // Deferred because PurchaseCondition calls player.GetChampion. The handler unsubscribes
        // itself after one run.
        player.OnInitializeChampions += InitializePurchaseConditions;

        if(data.isDefaultChampion)
            isPurchased = true;

        // Runs from Product.Purchase only after CanPurchased has passed. It marks the champion
        // owned, sets the tier to Bronze and charges the gem price.
        OnPurchased += ()=>
        {
            isPurchased = true;
            tier.v = Tier.Bronze;
            player.SpendGem((int)GetPrice());
        };
        // An owned champion starts at Bronze, as a bought one does: tier rows (ad gold, upgrade unlocks) start there.
        tier = new Updatable<Tier>(isPurchased ? Tier.Bronze : Tier.UnRanked);
        tier.OnUpdate += (t)=>{OnUpdateTier?.Invoke(t); ForceUpdate();};
        bestTime = new Dictionary<Tier, TimeSpan>();
    }

    /// <summary>
    /// Returns true and saves the time when the tier has no record yet, or when the new time is not
    /// longer than the stored one. An equal time counts as a record. For example, a stored 30 s and
    /// a new 28.5 s replaces the record, while a new 31 s is rejected.
    /// </summary>
    public bool ReportBestTime(Tier tier, float elapsedTime)
    {
        TimeSpan newRecord = TimeSpan.FromSeconds(elapsedTime);
        if(!bestTime.ContainsKey(tier))
        {
            bestTime.Add(tier, newRecord);
            ForceUpdate();
            return true;
        }

        if(bestTime[tier] < newRecord)
        {
            Debug.Log("신기록 아님...");
            Debug.Log("기존 : " + bestTime[tier]);
            Debug.Log("신규 : " + newRecord);
            return false;
        }
        bestTime[tier] = newRecord;
        ForceUpdate();
        return true;
    }

    /// <summary>
    /// Only the success callback from the ad adds gold and tells the player. OnFail is passed
    /// through unchanged.
    /// </summary>
    public void AdGold(Action OnSuccess = null, Action OnFail = null)
    {
        AdManager.Show("rewardedVideo", ()=> {
            Debug.Log("OnSuccess");
            gold += adGold;
            player.AdGold();

            if(OnSuccess != null) OnSuccess();

        }, OnFail);
    }

    /// <summary>
    /// The checks run in a fixed order: an ad that is not ready wins over ownership, and ownership
    /// wins over the cooldown. So an unowned champion reports NOT_PURCHASED even during the
    /// cooldown.
    /// </summary>
    public AdGoldState CanAdGold()
    {
        var playerState = player.CanAdGold();
        if(playerState == Player.AdState.NOT_PREPARED)
            return AdGoldState.NOT_PREPARED;
        if(!isPurchased)
            return AdGoldState.NOT_PURCHASED;
        if(playerState == Player.AdState.EARLY)
            return AdGoldState.EARLY;
        else
            return AdGoldState.AVAILABLE;
    }
    /// <summary>
    /// Bronze can always be started. Any other tier needs the champion to have reached at least
    /// that tier.
    /// </summary>
    public bool CanStart(Tier tier) { return tier == Tier.Bronze || tier <= this.tier; }
    
    public IEnumerable<Buff> GetSkinBuffs() { return skins.Where(skin=>skin.hasBuff && skin.isPurchased).Select(skin=>skin.buff); }
    private void InitializePurchaseConditions()
    {
        purchaseConditions = new List<PurchaseCondition>();
        foreach(var conditionData in data.purchaseConditions)
        {
            purchaseConditions.Add(new PurchaseCondition(player, conditionData));
        }
        player.OnInitializeChampions -= InitializePurchaseConditions;
    }
    public override Credit GetPrice()
    {
        return price;
    }

    /// <summary>
    /// Clearing Challenger only logs an error and leaves the tier unchanged.
    /// </summary>
    public void ClearTierStage(Tier tier)
    {
        if(tier == Tier.Challenger)
        {
            Debug.LogError("챌린저 클리어");
            return;
        }
        // Clearing a stage unlocks the next tier, never lowering one already reached; the new tier is announced.
        if(this.tier < tier+1)
        {
            // A first clear of a tier above Silver sets store-prompt flags; the second keeps any saved value,
            // defaulting to 1.
            if(tier > Tier.Silver)
            {
                PlayerPrefs.SetString("STORE EVENT SENDER", "gold clear");
                PlayerPrefs.SetInt("GO ANDROID STORE", PlayerPrefs.GetInt("GO ANDROID STORE", 1));
            }
            this.tier.v = tier+1;
            Event_NewTier?.Invoke(this, tier+1);
        }
        return;
    }
    
    /// <summary>
    /// The tier only ever rises, to the tier played. The high score keeps the larger value.
    /// </summary>
    public void NewRecord(Tier tier, int score)
    {
        if(this.tier < tier)
        {
            this.tier.v = tier;
            Event_NewTier?.Invoke(this, tier);
        }
        highScore = Mathf.Max(score, highScore);
    }

    public void AcquireGold(int gold)
    {
        Debug.Log("Acquire Gold ", gold);
        this.gold.Acquire(gold);
    }

    public void SpendGold(int gold)
    {
        this.gold.Spend(gold);
    }

    /// <summary>
    /// Reads the raw condition data instead of purchaseConditions, so it still works before
    /// InitializePurchaseConditions has run. Every condition must be met before the player's own
    /// check is asked.
    /// </summary>
    public override bool CanPurchased()
    {
        if(isPurchased)
            return false;
        foreach(var conditionData in data.purchaseConditions)
        {
            var championId = conditionData.championId;
            var tier = conditionData.tier;
            if(player.GetChampion(championId).tier < tier)
                return false;
        }
        return player.CanPurchase(this);
    }

    public bool CanUpgrade(Upgrade upgrade)
    {
        return (int)upgrade.GetPrice() <= (int)this.gold;
    }

    /// <summary>
    /// Compares and spends whole-number amounts. Gold is left untouched when the upgrade is
    /// unaffordable.
    /// </summary>
    public bool Upgrade(Upgrade upgrade)
    {
        if(!CanUpgrade(upgrade))
            return false;
        gold.Spend((int)upgrade.GetPrice());

        return true;
    }

    public string GetIdentifier()
    {
        return id;
    }

    /// <summary>
    /// Tier and isPurchased are stored as plain values. Best times are keyed by the Tier name text,
    /// so FromSaveData can turn them back with Enum.TryParse.
    /// </summary>
    public JSONObject ToSaveData()
    {
        var json = new JSONObject();
        json["tier"] = new JSONObject((int)(Tier)tier);
        json["isPurchased"] = new JSONObject(isPurchased);
        json.AddISave(gold);
        json["gold"] = new JSONObject((int)gold);
        json["upgrades"] =upgrades.ToSaveData();
        json["skins"] = skins.ToSaveData();
        
        json["high score"] = new JSONObject(highScore);
        var bestTimeJson = new JSONObject();
        foreach(var key in bestTime.Keys)
        {
            bestTimeJson[key.ToString()] = bestTime[key].ToSaveData();
        }
        json["best time"] = bestTimeJson;
        
        return json;
    }

    /// <summary>
    /// tier.Initialize is used rather than setting tier.v. Best times are merged into the existing
    /// dictionary, and a save without a best time entry leaves it unchanged.
    /// </summary>
    public void FromSaveData(JSONObject json)
    {
        tier.Initialize((Tier)json["tier"].lng);
        isPurchased = json["isPurchased"].b;
        gold.Assigned(json);
        
        upgrades.RecoveryFromSaveData(json["upgrades"]);

        skins.RecoveryFromSaveData(json["skins"]);
        highScore = (int)json["high score"].lng;
        if(json.HasField("best time") && !json["best time"].IsNull)
        {
            foreach(string key in json["best time"].keys)
            {
                TimeSpan time = new TimeSpan();
                time.FromSaveData(json["best time"][key]);
                Tier newTier;
                Enum.TryParse(key, out newTier);
                if(bestTime.ContainsKey(newTier))
                    bestTime[newTier] = time;
                else
                    bestTime.Add(newTier, time);
            }
        }
    }
}
