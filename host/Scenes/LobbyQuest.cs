// The lobby's quest roots ("StoreScene"): UI_QuestList with its panel (the quest items, named Quest_<id> once shown, and
// UI_Quest_Detail with its Clear, start and replay buttons) and the dialog that asks before a reward is collected.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void LobbyQuest()
    {
        var root = Root("UI_QuestList", typeof(UI_QuestList));
        var list = root.GetComponent<UI_QuestList>();
        var panel = Hidden(Child(root, "QuestPanel", typeof(FloatingUI)));
        SetSerialized(list, "panel", panel);
        SetSerialized(list, "holder", Child(panel, "QuestHolder", typeof(QuestItemNames)).transform);

        // The detail: texts, reward, Clear (asks QuestClearDialog: tap QuestClearYes), the stage start buttons, replay.
        var detail = Child(panel, "UI_Quest_Detail", typeof(UI_Quest_Detail)).GetComponent<UI_Quest_Detail>();
        foreach (var f in new[] { "title", "content", "condition", "state", "tierLimit" })
            SetSerialized(detail, f + "Text", QuestPart<Text>(detail.gameObject, "QuestDetail_" + f));
        SetSerialized(detail, "rewardText", QuestReward(detail.gameObject, "QuestDetail_reward"));
        SetSerialized(detail, "clearButton", QuestPart<Button>(detail.gameObject, "QuestClear"));
        SetSerialized(detail, "btn_eventStage", QuestPart<Button>(detail.gameObject, "QuestEventStage"));
        SetSerialized(detail, "replayButton", QuestPart<Button>(detail.gameObject, "QuestReplay"));
        var tierStage = QuestPart<Button>(detail.gameObject, "QuestTierStage").gameObject;
        SetSerialized(detail, "btn_tierStage", tierStage);
        var start = QuestPart<TierStartButton>(tierStage, "QuestTierStartButton");
        SetSerialized(start, "tierText", QuestPart<Text>(start.gameObject, "QuestTier"));
        foreach (var f in new[] { "start", "left", "right" })
            SetSerialized(start, f + "Button", QuestPart<Button>(start.gameObject, "QuestTier_" + f));
        SetSerialized(detail, "tierStartButton", start);

        var dialog = Hidden(Root("QuestClearDialog", typeof(FloatingDialog))).GetComponent<FloatingDialog>();
        SetSerialized(dialog, "titleText", QuestPart<Text>(dialog.gameObject, "QuestClearTitle"));
        SetSerialized(dialog, "contextText", QuestPart<Text>(dialog.gameObject, "QuestClearMessage"));
        QuestPart<Button>(dialog.gameObject, "QuestClearYes").onClick.AddListener(dialog.Accept);
        QuestPart<Button>(dialog.gameObject, "QuestClearNo").onClick.AddListener(dialog.Reject);
        SetSerialized(detail, "dialog", dialog);

        // The item the list clones for each quest (call Quest_<id>.OnClick shows it in the detail).
        var item = Child(panel, "QuestTemplate", typeof(UI_Quest)).GetComponent<UI_Quest>();
        foreach (var f in new[] { "title", "condition", "tierLimit" })
            SetSerialized(item, f + "Text", QuestPart<Text>(item.gameObject, "Quest_" + f));
        SetSerialized(item, "rewardText", QuestReward(item.gameObject, "Quest_reward"));
        SetSerialized(item, "isStartedBorder", QuestPart<Image>(item.gameObject, "Quest_started"));
        SetSerialized(item, "canClearBorder", QuestPart<Image>(item.gameObject, "Quest_canClear"));
        SetSerialized(item, "detailPanel", detail);
        SetSerialized(list, "questTemplate", item);
        SetSerialized(list, "detailPanel", detail);
    }

    static T QuestPart<T>(GameObject parent, string name) where T : Component => Child(parent, name, typeof(T)).GetComponent<T>();

    static CreditText QuestReward(GameObject parent, string name)
    {
        var reward = QuestPart<CreditText>(parent, name);
        SetSerialized(reward, "text", QuestPart<Text>(reward.gameObject, name + "_amount"));
        return reward;
    }
}

/// <summary>Names the quest list's items Quest_&lt;quest id&gt;, so a command can reach each one.</summary>
public class QuestItemNames : MonoBehaviour
{
    void LateUpdate()
    {
        foreach (var item in GetComponentsInChildren<UI_Quest>(true))
            if (item.quest != null) item.name = "Quest_" + item.quest.id;
    }
}
