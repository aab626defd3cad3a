// The lobby's world map root ("StoreScene"): WorldMap with its panel of stage cards, Stage_<tier> and Stage_<quest stage id>
// (with Stage_<x>_pn_lock when locked, Stage_<x>_txt_start when selected, Stage_<x>_btn_quest for its quest); tapping a card
// is a touch on its EventTrigger.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void LobbyWorldMap()
    {
        var root = Root("WorldMap", typeof(RectTransform), typeof(WorldMap));
        var map = root.GetComponent<WorldMap>();
        var panel = Hidden(Child(root, "WorldMapPanel", typeof(RectTransform), typeof(FloatingUI)));
        var content = Child(panel, "WorldMapContent", typeof(RectTransform));
        SetSerialized(map, "panel", panel);
        SetSerialized(map, "content", content.transform);
        SetSerialized(map, "championImage", Child(panel, "WorldMapChampion", typeof(Image)));
        SetSerialized(map, "miniGameButton", Child(panel, "btn_minigame", typeof(Button)));
        // miniGameTierLimit is set to Tier.Silver on the map.
        SetSerialized(map, "miniGameTierLimit", Tier.Silver);
        // Seven consecutive integer values from Bronze are cast back to Tier. Each card is named
        // with the tier's ToString, such as Stage_Bronze, and keyed by that tier.
        SetSerialized(map, "tierStages", Enumerable.Range((int)Tier.Bronze, 7).Select(t => (Tier)t)
            .ToDictionary(t => t, t => StageCard(content, "Stage_" + t)));
        // Quest cards are keyed by stageId, so two quest stages with the same id would make
        // ToDictionary throw.
        SetSerialized(map, "questStages", WorldMapTable.GetQuestStageDatas()
            .ToDictionary(d => d.stageId, d => QuestStageCard(content, d.stageId)));
        // Each map id gets the sprite loaded from Sprites/Map/<id>.
        SetSerialized(map, "mapSprites", WorldMapTable.GetMapIds().ToDictionary(id => id, id => Resources.Load<Sprite>("Sprites/Map/" + id)));
    }

    static UIElements StageCard(GameObject content, string name)
    {
        var card = Child(content, name, typeof(RectTransform), typeof(UIElements), typeof(EventTrigger));
        var elements = new Dictionary<string, UIBehaviour>();
        // Element keys are the short ids, while the child objects carry the card name as a prefix,
        // such as Stage_Bronze_txt_start. That prefix is how a command can reach one card's parts.
        foreach (var id in new[] { "txt_tier", "txt_map", "txt_start" }) elements[id] = QuestPart<Text>(card, name + "_" + id);
        elements["txt_map"].gameObject.AddComponent<TransText>();
        ((Text)elements["txt_start"]).text = "START";
        Hidden(elements["txt_start"].gameObject);
        foreach (var id in new[] { "img_tier", "img_map", "img_boss", "pn_lock" }) elements[id] = QuestPart<Image>(card, name + "_" + id);
        elements["btn_quest"] = QuestPart<Button>(card, name + "_btn_quest");
        var ui = card.GetComponent<UIElements>();
        // The card's own EventTrigger is stored as m_eventTrigger; it is the trigger the tap
        // command fires down, up and click on.
        SetSerialized(ui, "m_eventTrigger", card.GetComponent<EventTrigger>());
        SetSerialized(ui, "elements", elements);
        return ui;
    }

    static UIElements QuestStageCard(GameObject content, string stageId)
    {
        var card = StageCard(content, "Stage_" + stageId);
        // A quest card is an ordinary stage card named Stage_<stageId> whose tier text, read back
        // through Get<Text>, is replaced with QUEST.
        card.Get<Text>("txt_tier").text = "QUEST";
        return card;
    }
}
