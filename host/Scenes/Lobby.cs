// The lobby's core roots ("StoreScene"): UI_Player with its champion cards, upgrades, tier box, purchase and skin panels,
// and the dialogs and messages the lobby shares.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void Lobby()
    {
        // Shared popups (hidden until floated): a message with O, a dialog with O/X, the purchase dialog, the speech dialog.
        var message = Hidden(Root("FloatingMessage", typeof(FloatingMessage)));
        var dialog = Hidden(Root("FloatingDialog", typeof(FloatingDialog)));
        var purchaseDialog = Root("PurchaseDialog", typeof(PurchaseDialog));
        SetSerialized(purchaseDialog.GetComponent<PurchaseDialog>(), "creditText", Child(purchaseDialog, "creditText", typeof(CreditText)).GetComponent<CreditText>());
        Hidden(purchaseDialog);
        var speech = Hidden(Root("SpeechDialog", typeof(SpeechDialog)));

        var root = Root("UI_Player", typeof(UI_Player));
        var ui = root.GetComponent<UI_Player>();
        SetSerialized(ui, "message", message);
        SetSerialized(ui, "dialog", dialog);

        // A card per champion (tap Card_<id> selects it), an upgrade row per upgrade (tap Upgrade_<id>_purchase levels it up).
        var cards = ChampionCardTable.GetChampionIds().Select(id =>
        {
            var card = Child(root, "Card_" + id, typeof(UI_ChampionCard), typeof(Button));
            var c = card.GetComponent<UI_ChampionCard>();
            card.GetComponent<Button>().onClick.AddListener(() => ui.SelectChampion(c));
            return c;
        }).ToArray();
        SetSerialized(ui, "champions", cards);
        SetSerialized(ui, "upgrades", UpgradeTable.GetUpgradeIds().Select(id =>
        {
            var upgrade = Child(root, "Upgrade_" + id, typeof(UI_Upgrade)).GetComponent<UI_Upgrade>();
            var purchase = Child(upgrade.gameObject, "Upgrade_" + id + "_purchase", typeof(Image), typeof(Button)).GetComponent<Button>();
            purchase.onClick.AddListener(upgrade.LevelUp);
            SetSerialized(upgrade, "purchaseButton", purchase);
            return upgrade;
        }).ToArray());

        var tierBox = Child(root, "TierBox", typeof(TierBox), typeof(Animator));
        SetSerialized(tierBox.GetComponent<TierBox>(), "fadeOutValue", 0.3f);
        SetSerialized(tierBox.GetComponent<TierBox>(), "tierImages", Enumerable.Range(1, 7).Select(i => Child(tierBox, "tier" + i, typeof(Image)).GetComponent<Image>()).ToList());
        SetSerialized(ui, "tierBox", tierBox.GetComponent<TierBox>());
        SetSerialized(ui, "startButton", Child(root, "TierStartButton", typeof(TierStartButton)).GetComponent<TierStartButton>());

        // Buying the selected champion (tap ChampionPurchaseButton).
        var panel = Child(root, "UI_PurchasePanel", typeof(UI_PurchasePanel)).GetComponent<UI_PurchasePanel>();
        Child(panel.gameObject, "ChampionPurchaseButton", typeof(Image), typeof(Button)).GetComponent<Button>().onClick.AddListener(panel.Purchase);
        SetSerialized(panel, "floatingMessage", message);
        SetSerialized(panel, "purchaseDialog", purchaseDialog);
        SetSerialized(panel, "priceText", Child(panel.gameObject, "priceText", typeof(CreditText)).GetComponent<CreditText>());
        SetSerialized(panel, "conditionPrefab", Hidden(Child(panel.gameObject, "conditionPrefab", typeof(UI_ChampionPurchaseCondition))).GetComponent<UI_ChampionPurchaseCondition>());
        SetSerialized(ui, "purchasePanel", panel);

        // Skins: a carousel of skin cards cloned from a template, named Skin_<id> once shown; a tap on the focused card buys it
        // (the template's button holds its listener as the scene does, so each clone calls its own card).
        var skinPanel = Child(root, "SkinPanel", typeof(SkinPanel)).GetComponent<SkinPanel>();
        var skinUI = Child(skinPanel.gameObject, "skinUIPrefab", typeof(RectTransform), typeof(CanvasGroup), typeof(UI_ChampionSkin), typeof(Button)).GetComponent<UI_ChampionSkin>();
        var buySkin = new PersistentCall();
        SetSerialized(buySkin, "m_Target", skinUI);
        SetSerialized(buySkin, "m_MethodName", "Purchase");
        SetSerialized(skinUI.GetComponent<Button>().onClick, "m_PersistentCalls", new List<PersistentCall> { buySkin });
        SetSerialized(skinUI, "floatingMessage", message);
        SetSerialized(skinUI, "purchaseDialog", purchaseDialog);
        SetSerialized(skinUI, "priceText", Child(skinUI.gameObject, "priceText", typeof(CreditText)).GetComponent<CreditText>());
        SetSerialized(skinUI, "nearFade", 0.5f);
        SetSerialized(skinUI, "focusingTime", 0.2f);
        SetSerialized(skinUI, "focusingSize", 1.2f);
        SetSerialized(skinPanel, "skinUIPrefab", skinUI);
        SetSerialized(skinPanel, "skinHolder", Child(skinPanel.gameObject, "skinHolder", typeof(SkinCardNames)).transform);
        SetSerialized(skinPanel, "flip", 50f);
        SetSerialized(skinPanel, "movingTime", 0.2f);
        SetSerialized(ui, "skinPanel", skinPanel);

        // Rewarded ads: the ask dialog (AdDialog.Accept watches the ad) and the reward message.
        var askAd = Child(root, "AskAdDialog", typeof(AskAdDialog)).GetComponent<AskAdDialog>();
        SetSerialized(askAd, "dialog", Hidden(Child(askAd.gameObject, "AdDialog", typeof(FloatingDialog))).GetComponent<FloatingDialog>());
        SetSerialized(askAd, "creditText", Child(askAd.gameObject, "creditText", typeof(CreditText)).GetComponent<CreditText>());
        SetSerialized(ui, "askAdDialog", askAd);
        var reward = Child(root, "GetAdRewardMessage", typeof(GetAdRewardMessage)).GetComponent<GetAdRewardMessage>();
        SetSerialized(reward, "panel", Hidden(Child(reward.gameObject, "AdRewardMessage", typeof(FloatingMessage))).GetComponent<FloatingMessage>());
        SetSerialized(reward, "creditText", Child(reward.gameObject, "creditText", typeof(CreditText)).GetComponent<CreditText>());
        SetSerialized(ui, "adRewardMessage", reward);

        foreach (var r in new[] { message, dialog, purchaseDialog, speech, root }) GiveOwnParts(r);
        FieldOf<Button>(ui, "adGemButton").onClick.AddListener(ui.AdGem);
        FieldOf<Button>(ui, "adGoldButton").onClick.AddListener(ui.AdGold);
        SpeechButtons(speech);
    }

    /// <summary>The speech dialog's skip button skips the script; a tap on its touch area shows the next line.</summary>
    static void SpeechButtons(GameObject speech)
    {
        var dialog = speech.GetComponent<SpeechDialog>();
        FieldOf<Button>(dialog, "skipButton").onClick.AddListener(dialog.Skip);
        FieldOf<Image>(dialog, "touchArea").gameObject.AddComponent<Button>().onClick.AddListener(dialog.Next);
    }

    /// <summary>Each unset engine-type field (Text, Image, Button, GameObject...) of the game's components under root gets a child of its
    /// own named after the field, as the scene's own parts, so no two widgets share one.</summary>
    public static void GiveOwnParts(GameObject root)
    {
        foreach (var c in root.GetComponentsInChildren<MonoBehaviour>(true).Where(c => c.GetType().Assembly == typeof(Player).Assembly))
            for (var t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var ft = f.FieldType;
                    if ((!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || ft.IsAbstract || f.GetValue(c) as UnityEngine.Object != null) continue;
                    if (ft != typeof(GameObject) && !(typeof(Component).IsAssignableFrom(ft) && ft.Assembly == typeof(Component).Assembly)) continue;
                    var part = Child(c.gameObject, f.Name, ft == typeof(GameObject) || ft == typeof(Transform) ? new Type[0] : new[] { ft });
                    f.SetValue(c, ft == typeof(GameObject) ? (object)part : ft == typeof(Transform) ? (object)part.transform : part.GetComponent(ft));
                }
    }

    static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    /// <summary>Sets a serialized field as a scene would; a GameObject given for a component field passes its component.</summary>
    public static void SetSerialized(object target, string field, object value)
    {
        FieldInfo f = null;
        for (var t = target.GetType(); f == null && t != null; t = t.BaseType)
            f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (value is GameObject go && typeof(Component).IsAssignableFrom(f.FieldType)) value = go.GetComponent(f.FieldType);
        f.SetValue(target, value);
    }
}

/// <summary>Names the lobby's skin cards Skin_&lt;skin id&gt;, so a command can reach each one.</summary>
public class SkinCardNames : MonoBehaviour
{
    void LateUpdate()
    {
        foreach (var card in GetComponentsInChildren<UI_ChampionSkin>())
            if (card.skin != null) card.name = "Skin_" + card.skin.id;
    }
}
