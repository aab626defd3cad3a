// The lobby's cloud roots ("StoreScene"): GPGSUI with its sign-in, leaderboard, achievements, cloud save and load buttons;
// the ranking panel (FloatingUI + ChampionRankingUI, floated by RankingButton) with champion and tier buttons, filter toggles and rows.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void LobbyCloud()
    {
        var gpgs = Root("GPGSUI", typeof(GPGSUI));
        // Each entry is "field prefix:child name"; for example "sign:SignInButton" makes a child
        // SignInButton and sets the field signButton, and SetSerialized passes the child's Button
        // when that field's type is a component.
        foreach (var b in new[] { "sign:SignInButton", "leader:LeaderboardButton", "achiev:AchievementsButton", "save:CloudSaveButton", "load:CloudLoadButton" })
            SetSerialized(gpgs.GetComponent<GPGSUI>(), b.Split(':')[0] + "Button", Child(gpgs, b.Split(':')[1], typeof(Image), typeof(Button)));
        SetSerialized(gpgs.GetComponent<GPGSUI>(), "green", Color.green);
        SetSerialized(gpgs.GetComponent<GPGSUI>(), "red", Color.red);
        SetSerialized(gpgs.GetComponent<GPGSUI>(), "grey", Color.gray);

        // The panel starts inactive; only the RankingButton's click shows it, through
        // FloatingUI.Float.
        var panel = Hidden(Root("RankingPanel", typeof(FloatingUI), typeof(ChampionRankingUI)));
        Root("RankingButton", typeof(Button)).GetComponent<Button>().onClick.AddListener(panel.GetComponent<FloatingUI>().Float);
        var ranking = panel.GetComponent<ChampionRankingUI>();
        SetSerialized(ranking, "panel", panel.GetComponent<FloatingUI>());
        SetSerialized(ranking, "loading", Child(panel, "loading"));
        // The collection and time-span filters each become one toggle per enum value, named
        // Collection_<value> and TimeSpan_<value>, with only one of a group on after a tap.
        SetSerialized(ranking, "lbNears", Toggles<LeaderboardCollection>(panel, "Collection_"));
        SetSerialized(ranking, "lbTimeSpans", Toggles<LeaderboardTimeSpan>(panel, "TimeSpan_"));
        var ids = ChampionCardTable.GetChampionIds().ToList();
        SetSerialized(ranking, "lockColor", Color.gray);
        SetSerialized(ranking, "championColors", ids.ToDictionary(id => id, id => Color.white));
        // Each champion id gets its own entry Champion_<id> with img_bg and img_locked children,
        // so champion ids must be distinct or ToDictionary throws.
        SetSerialized(ranking, "champions", ids.ToDictionary(id => id, id => Elements(panel, "Champion_" + id, "img_bg", "img_locked")));
        SetSerialized(ranking, "tierIcon", Child(panel, "tierIcon", typeof(Image)).GetComponent<Image>());
        // Seven consecutive Tier values, starting at Bronze's, each map to an entry named
        // Tier_<value>.
        SetSerialized(ranking, "tiers", Enumerable.Range((int)Tier.Bronze, 7).Select(i => (Tier)i).ToDictionary(t => t, t => Elements(panel, "Tier_" + t, "img_bg", "img_locked")));
        // The user's row and the score-row template share these ids, so both carry the same three
        // texts and two images.
        var row = new[] { "txt_rank", "txt_name", "txt_score", "img_outline", "img_champion" };
        SetSerialized(ranking, "userScoreUI", Elements(panel, "UserScore", row));
        SetSerialized(ranking, "userColor", Color.yellow);
        SetSerialized(ranking, "otherColor", Color.white);
        SetSerialized(ranking, "scoreUIPrefab", Elements(panel, "ScoreRow", row));
        SetSerialized(ranking, "scoreUIHolder", Child(panel, "Scores").transform);
    }

    /// <summary>A UIElements with a Button, and a child per element id: txt_* a Text, else an Image.</summary>
    static UIElements Elements(GameObject parent, string name, params string[] ids)
    {
        var go = Child(parent, name, typeof(Image), typeof(Button), typeof(UIElements));
        var ui = go.GetComponent<UIElements>();
        SetSerialized(ui, "m_button", go.GetComponent<Button>());
        // An id starting with "txt" gets a Text and any other id an Image; both are stored as
        // their Graphic under the id.
        SetSerialized(ui, "elements", ids.ToDictionary(id => id, id => (UIBehaviour)Child(go, id, id.StartsWith("txt") ? typeof(Text) : typeof(Image)).GetComponent<Graphic>()));
        return ui;
    }

    /// <summary>A toggle per enum value, in one group as the scene's ToggleGroup: a tap on one turns it on and the others off.</summary>
    static Dictionary<T, Toggle> Toggles<T>(GameObject parent, string prefix)
    {
        // Duplicate underlying enum values would give duplicate keys, and ToDictionary would then
        // throw.
        var toggles = Enum.GetValues(typeof(T)).Cast<T>().ToDictionary(v => v, v => Child(parent, prefix + v, typeof(Toggle), typeof(Button)).GetComponent<Toggle>());
        foreach (var t in toggles.Values)
            t.GetComponent<Button>().onClick.AddListener(() =>
            {
                // The tapped toggle ends on and every other toggle in the group ends off,
                // including when the tapped one was already on.
                foreach (var other in toggles.Values.Where(o => o != t)) other.isOn = false;
                t.isOn = true;
            });
        return toggles;
    }
}
