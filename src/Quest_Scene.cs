using UnityEngine;
using Field;

/// <summary>
/// Quest that completes by clearing the quest stage whose id matches data.value.
/// </summary>
public class Quest_Scene : Quest
{
    public readonly string stageId;
    public Quest_Scene(QuestTable.QuestData data) : base(data, 1)
    {
        stageId = data.value;
        QuestStageManager.OnStartQuestStage += OnStartQuestStage;
        AddConditionParam("scene id", stageId);
    }

    private void OnStartQuestStage(string stageId)
    {
        // Other stages are ignored.
        if(this.stageId != stageId)
            return;
        StartQuestChecker(0, 1);
        // The clear handler is added only after the matching stage starts and removes itself after
        // the first clear of that stage.
        QuestStageManager.OnClearQuestStage += OnClearQuestStage;
    }
    private void OnClearQuestStage(string stageId)
    {
        if(this.stageId != stageId)
            return;
        checker.current.Add(1);
        checker.state.v = QuestChecker.State.Success;
        AddProgress();
        QuestStageManager.OnClearQuestStage -= OnClearQuestStage;
    }

    protected override void Clear_()
    {
        base.Clear_();
        QuestStageManager.OnStartQuestStage -= OnStartQuestStage;
    }
}
