// The lobby's ad texts ("StoreScene", from LobbyCoupon): the ask dialog and the reward message (roots in Lobby.cs) get their translated texts.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void LobbyAds()
    {
        var ask = Object.FindObjectOfType<AskAdDialog>(true).GetComponentInChildren<FloatingDialog>(true);
        Label(ask, "titleText", "ad_ask_title");
        Label(ask, "contextText", "ad_ask");
        Label(Object.FindObjectOfType<GetAdRewardMessage>(true).GetComponentInChildren<FloatingMessage>(true), "contextText", "ad_reward");
    }

    /// <summary>The dialog's text field (its own part, else a new child named after it) shows the translation of id.</summary>
    static void Label(Component dialog, string field, string id)
    {
        var f = dialog.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic);
        var text = (Text)f.GetValue(dialog) ?? Child(dialog.gameObject, field, typeof(Text)).GetComponent<Text>();
        f.SetValue(dialog, text);
        SetSerialized(text.gameObject.AddComponent<TransText>(), "id", id);
    }
}
