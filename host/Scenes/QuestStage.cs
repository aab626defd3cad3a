// The "Quest Stage" scene: the quest stage manager (opened directly it plays its debug stage, the tutorial or the one named by
// env QUEST_STAGE, e.g. visit_my, with Jinx on the map skin below) and the speech dialog the stages float (tap touchArea shows the next line).
using UnityEngine;

public static partial class Scenes
{
    static partial void QuestStage()
    {
        var manager = Root("QuestStageManager", typeof(Field.QuestStageManager)).GetComponent<Field.QuestStageManager>();
        SetSerialized(manager, "debugMapSkin", Resources.Load<Field.Skin>("Field/Skin/map_rift"));
        SetSerialized(manager, "debugStageId", System.Environment.GetEnvironmentVariable("QUEST_STAGE") ?? "tutorial");
        SetSerialized(manager, "debugOption", new Field.Stage.GenerateOption { tier = Tier.Bronze, championId = "jx", championSkin = "normal" });
        var speech = Hidden(Root("SpeechDialog", typeof(SpeechDialog)));
        GiveOwnParts(speech);
        SpeechButtons(speech);
    }
}
