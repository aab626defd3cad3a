/*
 * Counts kills of one monster type during tier stages at or above tierLimit played with the
 * quest's champion. The data gives the monster id and the target count. Each qualifying stage
 * start opens a checker that resumes from the quest's progress, and every matching kill advances
 * both the checker and the quest, marking Success once the checker reaches killCount.
 */
using UnityEngine;
using Field;

public class Quest_Kill : Quest
{
    public readonly string monsterId;
    public readonly int killCount;
    public Quest_Kill(QuestTable.QuestData data) : base(data, data[1].ToInt())
    {
        monsterId = data[0];
        killCount = data[1].ToInt();
        AddConditionParam("monster id", monsterId);
        AddConditionParam("count", killCount);
        TierStageManager.OnStartTierStage += OnStartTierStage;
    }

    private void OnStartTierStage(Stage.GenerateOption option)
    {
        if (option.tier < tierLimit)
            return;
        if (option.championId != championId)
            return;

        StartQuestChecker(progress, killCount);
        var champion = StageManager.champion;
        champion.OnKill += (target) =>
        {
            if (target.GetId() != monsterId)
                return;

            checker.AddProgress();
            if (checker.current == checker.max)
            {
                checker.state.v = QuestChecker.State.Success;
            }
            AddProgress();
        };
    }

    protected override void Clear_()
    {
        base.Clear_();
        TierStageManager.OnStartTierStage -= OnStartTierStage;
    }
}
