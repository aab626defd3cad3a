/*
 * Collects a number of quest items dropped by one monster type during qualifying tier stages. The
 * data fields are read by position: monster id, item id, target count and drop rate. When a stage
 * starts for the quest's champion at or above tierLimit, it opens a checker that resumes from the
 * quest's progress. On each matching kill it may drop an item, and picking that item up advances
 * both the checker and the quest.
 */
using UnityEngine;
using Field;

public class Quest_Item : Quest
{
    public readonly string monsterId;
    public readonly string itemId;
    public readonly int itemCount;
    public readonly float itemRate;
    public Quest_Item(QuestTable.QuestData data) : base(data, data[2].ToInt())
    {
        monsterId = data[0];
        itemId = data[1];
        itemCount = data[2].ToInt();
        itemRate = data[3].ToFloat();
        Debug.Log(itemId, itemCount, itemRate);

        AddConditionParam("monster id", monsterId);
        AddConditionParam("item id", itemId);
        AddConditionParam("count", itemCount);
        TierStageManager.OnStartTierStage += OnStartTierStage;
    }

    private void OnStartTierStage(Stage.GenerateOption option)
    {
        if (option.tier < tierLimit)
            return;
        if (option.championId != championId)
            return;

        StartQuestChecker(progress, itemCount);
        Item_Quest.Load();

        var champion = StageManager.champion;
        champion.OnKill += (target) =>
        {
            if (target.GetId() != monsterId)
                return;

            if (checker.current == checker.max)
                return;

            var rand = Random.Range(0f, 1f);
            // An item drops when the roll is at most itemRate: with 0.25, a roll of 0.2 drops and
            // 0.3 does not.
            if (itemRate < rand)
                    return;
            Item_Quest.Generate(itemId, target.GetPosition(), () =>
            {
                checker.AddProgress();
                if (checker.current == checker.max)
                {
                    checker.state.v = QuestChecker.State.Success;
                }
                AddProgress();
            });
        };
    }

    protected override void Clear_()
    {
        base.Clear_();
        TierStageManager.OnStartTierStage -= OnStartTierStage;
    }
}
