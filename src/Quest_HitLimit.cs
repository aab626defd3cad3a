/*
 * Rewards finishing a tier stage while taking fewer hits than a limit. On each qualifying stage
 * start it opens a checker that counts hits up to hitLimit, and it listens for the end of the
 * stage. Reaching the limit marks the run failed, and a stage that ends while still in progress is
 * marked successful and advances the quest.
 */
using UnityEngine;
using Field;
using static Field.Stage;

public class Quest_HitLimit : Quest
{
    public readonly int hitLimit;
    public Quest_HitLimit(QuestTable.QuestData data) : base(data, 1)
    {
        hitLimit = data.value.ToInt();
        AddConditionParam("hit", hitLimit);
        AddConditionParam("tier", data.tierLimit);
        TierStageManager.OnStartTierStage += OnStartTierStage;
    }

    private void OnStartTierStage(GenerateOption option)
    {
        if (CanClear())
            return;
            
        if (option.tier < tierLimit)
            return;
        if (option.championId != championId)
            return;
        var runChecker = StartQuestChecker(0, hitLimit);
        var champion = StageManager.champion;
        champion.OnDamaged += () =>
        {
            runChecker.AddProgress();
            // With hitLimit 3, the third hit sets Fail, and later hits leave the count at 3.
            if (runChecker.current == runChecker.max)
            {
                runChecker.state.v = QuestChecker.State.Fail;
            }
        };
        TierStageManager.OnEndTierStage += OnEndTierStage;
    }

    private void OnEndTierStage(GenerateOption option, int score)
    {
        if (checker.state == QuestChecker.State.Progressing)
        {
            checker.state.v = QuestChecker.State.Success;
            AddProgress();
        }

        TierStageManager.OnEndTierStage -= OnEndTierStage;
    }

    protected override void Clear_()
    {
        base.Clear_();
        TierStageManager.OnStartTierStage -= OnStartTierStage;
    }
}
