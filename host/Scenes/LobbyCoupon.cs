// The lobby's coupon roots ("StoreScene"): CouponSubmitUI (inputField, submitButton) and CouponResultPanel (gold, gem and fail panels).
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void LobbyCoupon()
    {
        // The name given to each SetSerialized call is the field it fills on the component. Here
        // CouponSubmitUI gets its input field and submit button objects.
        var submit = Root("CouponSubmitUI", typeof(CouponSubmitUI));
        SetSerialized(submit.GetComponent<CouponSubmitUI>(), "inputField", Child(submit, "inputField", typeof(InputField)));
        SetSerialized(submit.GetComponent<CouponSubmitUI>(), "submitButton", Child(submit, "submitButton", typeof(Button)));

        var root = Root("CouponResultPanel", typeof(CouponResultPanel));
        var result = root.GetComponent<CouponResultPanel>();
        // Each of the three result panels is a FloatingUI child wrapped in Hidden. The image and
        // texts are then built inside their own panel rather than on the root.
        var gold = Hidden(Child(root, "goldPanel", typeof(FloatingUI)));
        SetSerialized(result, "goldPanel", gold);
        SetSerialized(result, "chImage", Child(gold, "chImage", typeof(Image)));
        SetSerialized(result, "goldText", Child(gold, "goldText", typeof(Text)));
        var gem = Hidden(Child(root, "gemPanel", typeof(FloatingUI)));
        SetSerialized(result, "gemPanel", gem);
        SetSerialized(result, "gemText", Child(gem, "gemText", typeof(Text)));
        var fail = Hidden(Child(root, "failPanel", typeof(FloatingUI)));
        SetSerialized(result, "failPanel", fail);
        // failText carries a TransText next to its Text, which the gold and gem texts do not.
        SetSerialized(result, "failText", Child(fail, "failText", typeof(Text), typeof(TransText)));

        // LobbyAds is a partial method, so if no implementing declaration exists, C# removes this
        // call along with it.
        LobbyAds();
    }
}
