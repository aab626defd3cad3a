/*
 * Tracks redeemed coupon codes and grants their rewards. Codes are lowercased and checked against
 * the used set and CouponTable. The reward text is then parsed as either a champion gold grant or
 * a gem grant and applied to the Player. The used set is saved to and restored from a JSON array
 * under used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Random = UnityEngine.Random;

public class Player_Coupon : ISave
{
    /// <summary>
    /// 사용한 쿠폰
    /// </summary>
    HashSet<string> usedCoupons;

    private Player player;


    public Player_Coupon()
    {
        // Captures the Player singleton, so that singleton must exist when this object is
        // constructed.
        player = AdvStaticComponent<Player>.instance;
        usedCoupons = new HashSet<string>();
    }

    public static Player_Coupon instance
    {
        get { return AdvStaticComponent<Player>.instance.coupon; }
    }

    public string GetIdentifier()
    {
        return "coupon";
    }

    public CouponUseResult CanUseCoupon(string coupon)
    {
        coupon = coupon.ToLower();
        // Used codes are reported as Used before CouponTable is consulted, even if they have since
        // expired.
        if (usedCoupons.Contains(coupon))
        {
            return CouponUseResult.Used;
        }

        var existRes = CouponTable.ExistCoupon(coupon);

        if (existRes == CouponTable.CouponState.Expired)
        {
            return CouponUseResult.Expired;
        }

        if (existRes == CouponTable.CouponState.NotExist)
        {
            return CouponUseResult.NotExist;
        }

        return CouponUseResult.Usable;
    }

    public CouponResult UseCoupon(string coupon)
    {
        coupon = coupon.ToLower();
        if (CanUseCoupon(coupon) != CouponUseResult.Usable)
        {
            return new CouponResult(CouponResult.Type.Fail);
        }

        // The code is marked used before the reward is parsed, so an unrecognized reward still
        // consumes it.
        usedCoupons.Add(coupon);

        var reward = CouponTable.GetReward(coupon);

        // Gold rewards look like 'abc 500 gold': a word id for ch, a number, then Gold or gold;
        // gem rewards look like '30 Gem'.
        var goldReg = new Regex(@"^(?<ch>\w+)\s+(?<gold>\d+)\s+[gG]old$");
        var gemReg = new Regex(@"^(?<gem>\d+)\s+[gG]em$");

        if (goldReg.IsMatch(reward))
        {
            var groups = goldReg.Match(reward).Groups;
            var ch = groups["ch"].Value;
            var gold = groups["gold"].Value.ToInt();

            // Gold goes to the champion named by ch; gems go to the player below.
            player.GetChampion(ch).AcquireGold(gold);

            return new CouponResult(CouponResult.Type.Gold)
                .Set("ch", ch).Set("gold", gold);
        }

        if (gemReg.IsMatch(reward))
        {
            var groups = gemReg.Match(reward).Groups;
            var gem = groups["gem"].Value.ToInt();

            player.AcquireGem(gem);
            return new CouponResult(CouponResult.Type.Gem).Set("gem", gem);
        }

        Debug.LogError("구현되지 않은 쿠폰 " + reward.Fill("White"));

        return new CouponResult(CouponResult.Type.Fail);
    }

    /// <summary>
    /// Holds the result kind plus named values; Set adds to the shared dictionary and returns the
    /// struct so calls chain, and a repeated key throws.
    /// </summary>
    public struct CouponResult
    {
        public readonly Dictionary<string, object> values;
        public readonly Type type;

        public CouponResult(Type type)
        {
            this.type = type;
            values = new Dictionary<string, object>();
        }

        public object this[string key]
        {
            get { return values.Get(key); }
        }

        public CouponResult Set(string key, object value)
        {
            values.Add(key, value);

            return this;
        }

        public enum Type
        {
            Fail = 0,
            Gem = 1,
            Gold = 2,
        }
    }

    public enum CouponUseResult
    {
        Usable = 0,
        Used = 1,
        NotExist = 2,
        Expired = 3
    }

    public JSONObject ToSaveData()
    {
        JSONObject jsonObject = new JSONObject();
        JSONObject usedArr = new JSONObject();
        foreach (var coupon in usedCoupons)
        {
            usedArr.Add(coupon);
        }

        jsonObject["used"] = usedArr;

        return jsonObject;
    }

    public void FromSaveData(JSONObject json)
    {
        // Entries are added as stored, and ToSaveData already wrote them lowercased.
        JSONObject usedArr = json["used"];
        if (!usedArr.IsNull)
        {
            foreach (var j in usedArr.list)
            {
                usedCoupons.Add(j.str);
            }
        }
    }
}
