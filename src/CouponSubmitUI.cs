/*
 * Reads a coupon code from the input field on button press and passes it to Player_Coupon. It
 * first asks CanUseCoupon so each rejection maps to its own failure text id, then applies
 * UseCoupon and sends the reward values to CouponResultPanel.
 */
using UnityEngine;
using UnityEngine.UI;

public class CouponSubmitUI : MonoBehaviour
{
    [SerializeField] private InputField inputField;
    [SerializeField] private Button submitButton;

    private void Awake()
    {
        submitButton.onClick.AddListener(Submit);
    }

    void Submit()
    {
        var text = inputField.text.Trim();

        // Whitespace-only input is ignored and leaves the field untouched.
        if (string.IsNullOrEmpty(text)) return;

        inputField.text = string.Empty;


        Submit(text);
    }

    public void Submit(string coupon)
    {
        var player_Coupon = Player_Coupon.instance;

        var TYPE = player_Coupon.CanUseCoupon(coupon);
        
        // Usable matches no case here, so it falls through to the redemption below.
        switch (TYPE)
        {
            case Player_Coupon.CouponUseResult.Expired:
            {
                CouponResultPanel.Fail("coupon_expired");
                return;
            }
            
            case Player_Coupon.CouponUseResult.NotExist:
            {
                CouponResultPanel.Fail("coupon_not_exist");
                return;
            }
            
            case Player_Coupon.CouponUseResult.Used:
            {   
                CouponResultPanel.Fail("coupon_used");
                return;
            }
        }

        // UseCoupon repeats the usability check and returns Fail if it no longer holds.
        var result = player_Coupon.UseCoupon(coupon);
        
        switch (result.type)
        {
            case Player_Coupon.CouponResult.Type.Fail:
            {
                CouponResultPanel.Fail("ERROR_C");
                break;
            }
            
            case Player_Coupon.CouponResult.Type.Gold:
            {
                // These casts rely on UseCoupon storing ch as a string and gold and gem as ints.
                var ch= (string)result["ch"];
                var gold = (int)result["gold"];

                CouponResultPanel.AcquireGold(ch, gold);
                break;
            }
            
            case Player_Coupon.CouponResult.Type.Gem:
            {
                var gem = (int)result["gem"];
                
                CouponResultPanel.AcquireGem(gem);
                break;
            }
        }
    }
}
