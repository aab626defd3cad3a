// The lobby's settings and small screens ("StoreScene"): SettingPanel (shake, language, id copy, user id, version),
// UpdateRecord's notice, AndroidMarketEvent's rate prompt, CafeIcon with its tutorial, StoreTutorial's panels.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void LobbySettings()
    {
        // SettingButton opens the settings; the dropdown is wired to SelectLanguage as the scene wires it.
        var settings = Hidden(Root("SettingPanel", typeof(FloatingUI), typeof(SettingPanel)));
        var setting = settings.GetComponent<SettingPanel>();
        Translated(settings, "titleText", "setting_title");
        var shake = Child(settings, "shakeToggle", typeof(Toggle));
        Translated(shake, "label", "setting_shake");
        var language = Child(settings, "languageDropdown", typeof(Dropdown));
        Translated(language, "label", "setting_language");
        language.GetComponent<Dropdown>().onValueChanged.AddListener(setting.SelectLanguage);
        var copy = Child(settings, "idCopyButton", typeof(Button));
        Translated(copy, "label", "setting_copy_id");
        SetSerialized(setting, "shakeToggle", shake);
        SetSerialized(setting, "languageDropdown", language);
        SetSerialized(setting, "idCopyButton", copy);
        var userId = Child(settings, "UserIdText", typeof(Text), typeof(UserIdText));
        SetSerialized(userId.GetComponent<UserIdText>(), "text", userId);
        Child(settings, "VersionText", typeof(Text), typeof(VersionText));
        Root("SettingButton", typeof(Button)).GetComponent<Button>().onClick.AddListener(settings.GetComponent<FloatingUI>().Float);

        // The once-per-version notice and the rate prompt, each a dialog with O (Accept) and X (Reject).
        var update = Root("UpdateRecord", typeof(UpdateRecord));
        SetSerialized(update.GetComponent<UpdateRecord>(), "version", Application.version);
        SetSerialized(update.GetComponent<UpdateRecord>(), "panel", Dialog<FloatingDialog>(Child(update, "UpdateNotice", typeof(FloatingDialog)), "update_title", "update_content"));
        var market = Root("AndroidMarketEvent", typeof(AndroidMarketEvent));
        SetSerialized(market.GetComponent<AndroidMarketEvent>(), "ui", Dialog<FloatingDialog>(Child(market, "MarketDialog", typeof(FloatingDialog)), "market_title", "market_content"));

        // The cafe icon per language (a tap opens its link) and its one-time tutorial (a tap closes it).
        var cafe = Root("CafeIcon", typeof(CafeIcon));
        var icons = new Dictionary<string, GameObject>();
        foreach (var lang in new[] { "English", "Korean" })
        {
            var icon = Child(cafe, "CafeIcon_" + lang, typeof(Image), typeof(Button));
            string url = "https://cafe.example.com/" + lang.ToLower();
            icon.GetComponent<Button>().onClick.AddListener(() => cafe.GetComponent<CafeIcon>().Link(url));
            icons[lang] = icon;
        }
        var cafeTutorial = Hidden(Child(cafe, "CafeTutorial", typeof(Button)));
        cafeTutorial.GetComponent<Button>().onClick.AddListener(() => cafeTutorial.SetActive(false));
        Translated(cafeTutorial, "text", "cafe_tutorial");
        SetSerialized(cafe.GetComponent<CafeIcon>(), "icons", icons);
        SetSerialized(cafe.GetComponent<CafeIcon>(), "tutorialPanel", cafeTutorial);

        // StoreTutorial shows the lobby's quest tutorial while "QUEST" is playing; the purchase tutorial (hidden until the first
        // speech ends) has the button that buys Jinx.
        var tutorial = Root("StoreTutorial", typeof(StoreTutorial)).GetComponent<StoreTutorial>();
        var ui = Object.FindObjectOfType<UI_Player>(true);
        var purchaseTutorial = Hidden(FieldOf<GameObject>(ui, "purchaseTutorial"));
        SetSerialized(tutorial, "tutorialPanel", Child(tutorial.gameObject, "tutorialPanel"));
        SetSerialized(tutorial, "questObject", FieldOf<GameObject>(ui, "questTutorial"));
        SetSerialized(tutorial, "cpTutorial", purchaseTutorial);
        SetSerialized(tutorial, "cpPanel", Object.FindObjectOfType<UI_PurchasePanel>(true));
        Child(purchaseTutorial, "JinxPurchaseButton", typeof(Button)).GetComponent<Button>().onClick.AddListener(tutorial.FloatJinxPurchase);
    }

    /// <summary>A private serialized field's value, as the scene set it.</summary>
    static T FieldOf<T>(object target, string field) =>
        (T)target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(target);

    /// <summary>A child text showing the translation of id.</summary>
    static GameObject Translated(GameObject parent, string name, string id)
    {
        var go = Child(parent, name, typeof(Text), typeof(TransText));
        SetSerialized(go.GetComponent<TransText>(), "id", id);
        return go;
    }

    /// <summary>A hidden dialog (or popup) with its title and message texts translated.</summary>
    static T Dialog<T>(GameObject dialog, string titleId, string messageId) where T : FloatingDialog
    {
        Hidden(dialog);
        var d = dialog.GetComponent<T>();
        SetSerialized(d, "titleText", Translated(dialog, "titleText", titleId));
        SetSerialized(d, "contextText", messageId == null ? Child(dialog, "contextText", typeof(Text)) : Translated(dialog, "contextText", messageId));
        GiveOwnParts(dialog);
        return d;
    }
}
