// The lobby's ad texts ("StoreScene", from LobbyCoupon): the ask dialog and the reward message (roots in Lobby.cs) get their translated texts.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void LobbyAds()
    {
        var ask = Object.FindObjectOfType<AskAdDialog>(true).GetComponentInChildren<FloatingDialog>(true).gameObject;
        Label(ask, "titleText", "ad_ask_title");
        Label(ask, "contextText", "ad_ask");
        Label(Object.FindObjectOfType<GetAdRewardMessage>(true).GetComponentInChildren<FloatingUI>(true).gameObject, "contextText", "ad_reward");
    }

    /// <summary>A child text named after the field it fills, showing the translation of id.</summary>
    static void Label(GameObject parent, string name, string id) =>
        SetSerialized(Child(parent, name, typeof(Text), typeof(TransText)).GetComponent<TransText>(), "id", id);
}
