/*
 * Completes when a tier stage at or above tierLimit ends; any tier stage start opens a one-step
 * checker and listens for that stage's end. Quest_Clear below starts at progress 1 and is set back
 * to 1 after each load.
 */
using UnityEngine;
using Field;
using static Field.Stage;

public class Quest_TierClear : Quest
{
    public Quest_TierClear(QuestTable.QuestData data) : base(data, 1)
    {
        TierStageManager.OnStartTierStage += OnStartTierStage;
        AddConditionParam("tier", tierLimit);
    }

    private void OnStartTierStage(GenerateOption option)
    {
        StartQuestChecker(0, 1);
        TierStageManager.OnEndTierStage += OnEndTierStage;
    }

    private void OnEndTierStage(GenerateOption option, int score)
    {
        // The handler is removed before the tier check so that a stage below the limit still stops
        // the listening; with tierLimit 3, ending a tier 2 stage does nothing.
        TierStageManager.OnEndTierStage -= OnEndTierStage;
        if(tierLimit <= option.tier)
        {
            checker.current.Add(1);
            checker.state.v = QuestChecker.State.Success;
            AddProgress();
        }
    }

    protected override void Clear_()
    {
        base.Clear_();
        TierStageManager.OnStartTierStage -= OnStartTierStage;
        TierStageManager.OnEndTierStage -= OnEndTierStage;
    }
}

public class Quest_Clear : Quest
{
    public Quest_Clear(QuestTable.QuestData data) : base(data, 1)
    {
        progress.Initialize(1);
    }

    public override void FromSaveData(JSONObject json)
    {
        base.FromSaveData(json);
        // Forces completion after loading, whatever progress the save held.
        progress.v = 1;
    }
}
