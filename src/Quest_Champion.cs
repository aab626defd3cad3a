/*
 * Completes when the quest's champion is purchased. It starts at progress 1 if the champion is
 * already bought and otherwise advances on the champion's OnPurchased event, which Clear_
 * unsubscribes.
 */
using UnityEngine;

public class Quest_Champion : Quest
{
    public Quest_Champion(QuestTable.QuestData data) : base(data, 1)
    {
        AddConditionParam("champion id", data.champion);
        var champion = Player.instance.GetChampion(championId);
        if(champion.isPurchased)
            progress.Initialize(1);
        Player.instance.GetChampion(championId).OnPurchased += AddProgress;
    }

    protected override void Clear_()
    {
        base.Clear_();
        Player.instance.GetChampion(championId).OnPurchased -= AddProgress;
    }

}
