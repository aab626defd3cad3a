using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using Field;
using UnityEngine;
using Xunit;

public class MonsterTests : GameTest
{
    static List<Character> Targets(JungleMonster boss) =>
        (List<Character>)typeof(JungleMonster).GetField("targets", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(boss);

    /// <summary>A champion that dies in the fight leaves the boss's targets, even within the AI's 0.3 second wait;
    /// brought back and targeted again, it is faced and fought.</summary>
    [Fact]
    public void TheBossDropsADeadChampionAndFightsItAgainOnceRevived()
    {
        TierStageEndTests.StartBronze();
        var champion = StageManager.champion;
        var boss = JungleMonster.Generate("blue");
        boss.transform.position = champion.transform.position + Vector3.right * 6;
        boss.StartBattle();
        Run("wait 1.1");                                   // within the AI's 0.3 second wait
        champion.Hited(new Attack(1000, null));
        Run("wait 0.5");
        Assert.Empty(Targets(boss));

        Run("tap Ad Revive");
        Run("wait 0.5");                                   // the wait ends with no target
        boss.FacingRight();
        boss.AddTarget(champion);
        Run("wait 1");
        Assert.Equal(Character.Facing.Left, boss.facing);
    }

    /// <summary>A monster without skills, pooled and handed out, lets the frames go on.</summary>
    [Fact]
    public void AMonsterWithoutSkillsComesFromThePoolAndTheGameRuns()
    {
        TierStageEndTests.StartBronze();
        var holder = new GameObject("holder");
        holder.SetActive(false);
        var prefab = Object.Instantiate(MonsterTable.GetMonsterPrefab("melee"), holder.transform);
        Object.DestroyImmediate(prefab.GetComponentInChildren<Skill>(true).gameObject);
        prefab.transform.position = StageManager.champion.transform.position + Vector3.right * 50;

        var pooled = Task.Run(() => { Pooling.TryAddPrefab(prefab, 1); return Pooling.GetPooledObject(prefab); });
        Assert.True(pooled.Wait(5000));                    // a monster that never yields would hang here
        Run("wait 0.5");
        Assert.True(pooled.Result.gameObject.activeInHierarchy);
    }
}
