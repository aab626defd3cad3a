/*
 * Plays quests through the title, lobby and stage scenes. Meeting a quest's goal updates its
 * progress, and clearing it through the confirm buttons pays its reward and opens its follow-ups.
 * The open and cleared lists must survive a restart. Other tests check that only a quest's own
 * stage completes it and that quest text fills in the entries it names.
 */
using System.Linq;
using System.Reflection;
using UnityEngine.StandIn;
using Xunit;

public class QuestTests : GameTest
{
    /// <summary>
    /// Lists the ids of the open main quests in their stored order.
    /// </summary>
    static string[] Open() => Player.instance.quest.mainQuests.Select(q => q.id).ToArray();

    /// <summary>
    /// Restarts on the same data folder and walks through the title, so quest state comes back from
    /// the save.
    /// </summary>
    void Restart()
    {
        PlayerLoop.Quit();
        PlayerLoop.Reset();
        PlayerLoop.UseDataFolder(dataFolder);
        TitleTests.TitleToLobby();
    }

    void ClearShown(string id)
    {
        Run("call Quest_" + id + ".OnClick");
        Run("tap QuestClear");
        Run("tap QuestClearYes");
    }

    /// <summary>Buying Jinx completes 101: the list opens by itself, Clear pays 300 gold to Jinx and opens 103 and 102;
    /// a damage upgrade completes 103 (the open list follows), whose follow-up 104 still waits for 102.</summary>
    [Fact]
    public void LobbyQuestIsCompletedClearedPaidAndFollowedUp()
    {
        TitleTests.TitleToLobby();
        Assert.Equal(new[] { "101" }, Open());
        Run("call UI_Player.AdGem");
        Run("call AdDialog.Accept");
        Run("tap Card_jx");
        Run("call UI_PurchasePanel.Purchase");
        Run("call PurchaseDialog.Accept");

        Restart();
        Run("wait 0.1");
        Assert.Contains("Buy Jinx <color=white>(1/1)", Program.Show("Quest_101"));
        var jx = Player.instance.GetChampion("jx");
        // Answering No to the clear prompt leaves the quest unpaid.
        Run("tap QuestClear");
        Run("tap QuestClearNo");
        Assert.Equal(0, (int)jx.gold);
        ClearShown("101");
        Assert.Equal(300, (int)jx.gold);
        Assert.Equal(new[] { "103", "102" }, Open());
        Assert.Contains("nameText: \"Jinx\"", Program.Show("SpeechDialog"));

        Run("call Upgrade_damage.LevelUp");
        Run("wait 0.1");
        Assert.Contains("(1/1)", Program.Show("Quest_103"));
        ClearShown("103");
        Assert.Equal(new[] { "102" }, Open());
        // Buying Jinx left 0 gems, so these 10 are quest 103's reward.
        Assert.Equal(10, (int)Player.instance.gem);

        Run("call Quest_102.OnClick");
        // Clear on the detail panel of 102, whose goal isn't met, pays nothing and keeps the quest
        // open after the restart.
        Run("call UI_Quest_Detail.Clear");
        Restart();
        Assert.Equal(new[] { "102" }, Open());
        Assert.Equal(new[] { "101", "103" }, Player.instance.quest.clearedQuests);
        // Jinx's 300 gold, less 30 for the damage upgrade, leaves 270.
        Assert.Equal((10, 270), ((int)Player.instance.gem, (int)Player.instance.GetChampion("jx").gold));
        Assert.False(Program.Find("QuestPanel").activeSelf);
    }

    /// <summary>Quests 106 (visit_my) and 102 (tutorial) open: the visit is started and left, then the tutorial's clear
    /// completes 102 alone.</summary>
    [Fact]
    public void ASceneQuestIsCompletedOnlyByItsOwnStage()
    {
        TitleTests.TitleToLobby();
        Player.instance.AcquireGem(5);
        Player.instance.GetChampion("jx").Purchase();
        // Replaces the quest state with 106 and 102 open at progress 0, so the final check sees
        // just these two.
        Player.instance.quest.FromSaveData(new JSONObject("{\"main quests\": [{\"id\": \"106\", \"progress\": 0}, {\"id\": \"102\", \"progress\": 0}], \"cleared quests\": []}"));
        Run("call WorldMap.FloatQuestStage 106");
        Run("wait 0.3");
        Run("tap Stage_visit_my");
        Run("wait 1");
        Run("call PausePanel.Float_");
        Run("tap Exit");
        Run("wait 2");
        Run("call WorldMap.FloatQuestStage 102");
        Run("wait 0.3");
        Run("tap Stage_tutorial");
        Run("wait 1");
        // Calls the stage's non-public Clear through reflection to finish the tutorial stage
        // without playing it.
        typeof(Field.Stage).GetMethod("Clear", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Field.Stage.instance, null);
        Assert.Equal(new[] { 0, 1 }, Player.instance.quest.mainQuests.Select(q => (int)q.progress).ToArray());
    }

    /// <summary>Quest 104's text names its tier and champion through their own entries, one written in capitals.</summary>
    [Fact]
    public void QuestTextsFillInTheEntriesTheyNameOnOneLine()
    {
        Assert.Equal("Clear a Bronze tier stage with Jinx.", Translator.GetText("quest_content_104"));
    }
}
