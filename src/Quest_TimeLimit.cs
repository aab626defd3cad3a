/*
 * Rewards ending a tier stage before a countdown runs out. On a qualifying stage start it creates
 * a TimeChecker set to timeLimit seconds, whose expiry marks the checker failed, shows a
 * TimeCheckerUI for it, opens a one-step checker and listens for the stage end. A stage that ends
 * without failure is marked successful, advances the quest and stops the timer, which also hides
 * its display.
 */
using UnityEngine;
using Field;

public class Quest_TimeLimit : Quest
{
    public readonly int timeLimit;
    private TimeChecker timeChecker;
    private TimeChecker timeCheckerUI;

    public Quest_TimeLimit(QuestTable.QuestData data) : base(data, 1)
    {
        timeLimit = data.value.ToInt();
        AddConditionParam("time", timeLimit);
        AddConditionParam("tier", tierLimit);
        TierStageManager.OnStartTierStage += OnStartTierStage;
    }

    private void OnStartTierStage(Stage.GenerateOption option)
    {
        // Drops the handler a failed or abandoned run left behind.
        TierStageManager.OnEndTierStage -= OnEndTierStage;
        if (CanClear())
            return;
            
        if (option.tier < tierLimit)
            return;
        if (option.championId != championId)
            return;

        // A new timer object is created for every qualifying stage start.
        timeChecker = new GameObject("Time Checker").AddComponent<TimeChecker>();
        timeChecker.CheckStart(timeLimit, () =>
        {
            checker.state.v = QuestChecker.State.Fail;
        });
        TimeCheckerUI.Float(timeChecker);
        StartQuestChecker(0, 1);
        TierStageManager.OnEndTierStage += OnEndTierStage;
    }
    private void OnEndTierStage(Stage.GenerateOption option, int score)
    {
        // A failed run keeps the end handler subscribed until the next stage starts.
        if (checker.state == QuestChecker.State.Fail)
            return;

        checker.AddProgress();
        checker.state.v = QuestChecker.State.Success;
        AddProgress();
        TierStageManager.OnEndTierStage -= OnEndTierStage;
        // Stop is called only while the timer object still exists.
        if (timeChecker != null && !timeChecker.gameObject.IsDestroyed())
        {
            timeChecker.Stop();
        }
    }

    protected override void Clear_()
    {
        base.Clear_();
        TierStageManager.OnStartTierStage -= OnStartTierStage;
    }
}
