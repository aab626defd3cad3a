/*
 * Tracks an upgrade of the quest's champion toward upgradeLevel. Progress starts at the upgrade's
 * current level, so level 2 toward a target of 5 begins at 2, and each upgrade OnUpdate advances
 * it until Clear_ unsubscribes.
 */
using UnityEngine;

public class Quest_Upgrade : Quest
{
    public readonly string upgradeId;
    public readonly int upgradeLevel;
    private Upgrade upgrade;

    public Quest_Upgrade(QuestTable.QuestData data) : base(data, data[1].ToInt())
    {
        upgradeId = data[0];
        upgradeLevel = data[1].ToInt();
        upgrade = Player.instance.GetChampion(data.champion).upgrades[upgradeId];
        upgrade.OnUpdate += AddProgress;
        progress.Initialize(upgrade.level);
        AddConditionParam("upgrade id", upgradeId);
        AddConditionParam("level", upgradeLevel);
    }

    protected override void Clear_()
    {
        base.Clear_();
        upgrade.OnUpdate -= AddProgress;
    }
}
