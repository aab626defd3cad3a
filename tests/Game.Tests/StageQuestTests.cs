using System;
using System.Linq;
using System.Reflection;
using Field;
using Xunit;

public class StageQuestTests : GameTest
{
    /// <summary>Lobby with Jinx bought and quest ID open in the save beside the last one; its start button opens Jinx's Bronze stage.</summary>
    static Quest Open(string id)
    {
        TitleTests.TitleToLobby();
        Player.instance.AcquireGem(5);
        Player.instance.GetChampion("jx").Purchase();
        Player.instance.quest.FromSaveData(new JSONObject("{\"main quests\": [{\"id\": \"" + id + "\", \"progress\": 0}, {\"id\": \"105\", \"progress\": 0}], \"cleared quests\": []}"));
        Start(id);
        return Player.instance.quest.mainQuests[0];
    }

    static void Start(string id)
    {
        Run("call UI_QuestList.Float");
        Run("call Quest_" + id + ".OnClick");
        Run("tap QuestTier_start");
        Run("wait 0.3");
        Run("tap Stage_Bronze");
        Run("wait 1");
    }

    /// <summary>Walks right attacking until the boss is down (a key skips its intro).</summary>
    static void PlayToTheClear()
    {
        bool cleared = false;
        TierStageManager.OnEndTierStage += (option, score) => cleared = true;
        for (int i = 0; i < 90 && !cleared; i++)
        {
            Run("call GamePad.PressRight");
            Run("call GamePad.PressSkillA");
            Run("wait 1");
            Run("key Space");
            Run("up Space");
        }
    }

    static string ExitToTheList(string id)
    {
        Run("call PausePanel.Float_");
        Run("tap Exit");
        Run("wait 2");
        Run("call UI_QuestList.Float");
        return Program.Show("Quest_" + id);
    }

    /// <summary>Quest 108: the melee minions Jinx kills drop gears; each one picked up counts, up to 3, and the lobby offers the clear.</summary>
    [Fact]
    public void ItemDropsArePickedUpAndCountedToTheCount()
    {
        var quest = Open("108");
        Assert.Contains("Collect 3 gear from melee (0/3)", Program.Show("QuestCheckerUI"));
        for (int i = 0; i < 200 && !quest.CanClear(); i++)
        {
            Run("call GamePad.PressRight");
            Run("call GamePad.PressSkillA");
            Run("wait 0.25");
        }

        Assert.Equal(3, (int)quest.progress);
        Assert.Contains("Success", Program.Show("QuestCheckerUI"));
        Assert.Contains("(3/3)", ExitToTheList("108"));
        Assert.Contains("Quest_canClear", Program.Show("Quest_108"));
    }

    /// <summary>Quest 109 (5 hits): the fifth hit fails the run; on the next run 4 hits and a clear succeed.</summary>
    [Fact]
    public void HitLimitFailsPastTheLimitAndAClearWithFewerHitsSucceeds()
    {
        var quest = Open("109");
        for (int i = 0; i < 5; i++) StageManager.champion.Hited(new Attack(1, null));
        Run("wait 0.1");
        Assert.Contains("Failed", Program.Show("QuestCheckerUI"));
        ExitToTheList("109");

        Start("109");
        for (int i = 0; i < 4; i++) StageManager.champion.Hited(new Attack(1, null));
        StageManager.champion.Invinsible(true, this);
        PlayToTheClear();
        Assert.Contains("Success", Program.Show("QuestCheckerUI"));
        Assert.True(quest.CanClear());
        Assert.Contains("Quest_canClear", ExitToTheList("109"));
    }

    /// <summary>Quest 110 (120 s, counted on the clock): the clock run out fails the run and hides the timer; the next run, cleared in time, succeeds and is collected.</summary>
    [Fact]
    public void TimeLimitFailsWhenTheTimeRunsOutAndSucceedsOnAClearInTime()
    {
        var quest = Open("110");
        Assert.Contains("Text: \"01 : 5", Program.Show("TimeCheckerUI"));   // 120 s on the clock
        var endTime = typeof(TimeChecker).GetField("endTime", BindingFlags.NonPublic | BindingFlags.Instance);
        endTime.SetValue(UnityEngine.Object.FindObjectOfType<TimeChecker>(), DateTime.Now);
        Run("wait 0.1");
        Assert.Contains("Failed", Program.Show("QuestCheckerUI"));
        Assert.False(Program.Find("TimeCheckerUI(Clone)").activeSelf);
        ExitToTheList("110");

        Start("110");
        var ends = (Delegate)typeof(TierStageManager).GetField("OnEndTierStage", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        Assert.Single(ends.GetInvocationList(), d => d.Target == quest);   // the failed run's end handler is gone
        PlayToTheClear();
        Assert.Contains("Success", Program.Show("QuestCheckerUI"));
        Assert.Equal(1, (int)quest.progress);
        Assert.Contains("Quest_canClear", ExitToTheList("110"));
        Run("call Quest_110.OnClick");
        Run("tap QuestClear");
        Run("tap QuestClearYes");                          // the chain's end: nothing follows, the 20 gems are paid
        Assert.Equal("105", Player.instance.quest.mainQuests.Single().id);
        Assert.Equal(20, (int)Player.instance.gem);
    }
}
