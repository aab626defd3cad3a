/*
 * Checks coupon codes case-insensitively and returns the reward string of a usable one.
 * ExistCoupon classifies a code as missing, unusable (Expired) or usable, and GetReward returns a
 * reward only after that check passes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Sirenix.OdinInspector;
using UnityEngine;

public class CouponTable : SingletonScriptableObject<CouponTable>
{
    public class Coupon
    {
        [SerializeField]
        private string m_id;
        [ValidateInput("IsValid", MessageType = InfoMessageType.Error)]
        public string reward = "10 gem";
        public bool canUse = true;


        /// <summary>
        /// Lowercased on read, so ids match whatever case was typed in the inspector.
        /// </summary>
        public string id { get { return m_id.ToLower(); } }

        private bool IsValid(string reward)
        {
            if (reward == null)
                return false;
            return regexes.Any(r => r.IsMatch(reward));
        }

        /// <summary>
        /// Accepted reward shapes: "10 gem" matches the second pattern, and "hero 500 Gold" matches
        /// the first with ch "hero" and gold "500".
        /// </summary>
        private static List<Regex> regexes = new List<Regex>()
        {
            new Regex(@"^(?<ch>\w+)\s+(?<gold>\d+)\s+[gG]old$"),
            new Regex(@"^(?<gem>\d+)\s+[gG]em$"),
        };
    }
    public enum CouponState { Exist, NotExist, Expired }

    [TableList]
    [SerializeField]
    private List<Coupon> coupons;

    public static CouponState ExistCoupon(string id)
    {
        id = id.ToLower();
        // Throws InvalidOperationException if two coupons share an id after lowercasing.
        var coupon = instance.coupons.SingleOrDefault(c => c.id == id);
        if (coupon == null) return CouponState.NotExist;
        if (!coupon.canUse) return CouponState.Expired;
        return CouponState.Exist;
    }

    public static string GetReward(string id)
    {
        id = id.ToLower();
        if (ExistCoupon(id) != CouponState.Exist)
        {
            // Logs an error and returns null when the code is not usable.
            Debug.LogError("유효하지 않은 쿠폰 - " + id.Fill("White"));
            return null;
        }

        return instance.coupons.Single(c => c.id == id).reward;
    }
}
