using System.Collections.Generic;
using System.Linq;
using Field;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class QuestStageTests : GameTest
{
    static string Scene() => SceneManager.GetActiveScene().name;

    static void LobbyWithJinx()
    {
        TitleTests.TitleToLobby();
        Player.instance.AcquireGem(5);
        Player.instance.GetChampion("jx").Purchase();
    }

    /// <summary>Walks right attacking while the scene stays; each speech is read in full, then closed. Returns the lines read.</summary>
    static List<string> Play(string scene, int steps)
    {
        var lines = new List<string>();
        for (int i = 0; i < steps && Scene() == scene; i++)
        {
            Run("call GamePad.PressRight");
            Run("call GamePad.PressSkillA");
            Run("wait 0.25");
            if (UnityEngine.Object.FindObjectOfType<SpeechDialog>() == null) continue;
            Run("call SpeechDialog.Next");
            Run("wait 0.1");
            lines.Add(Program.Find("speechText").GetComponent<Text>().text);
            Run("call SpeechDialog.Next");
        }
        return lines;
    }

    /// <summary>The world map's tutorial card (quest 102): each beacon speaks, the marked minions bring the boss, whose death
    /// clears the stage; 3 s later the lobby has the quest done and Jinx the run's gold.</summary>
    [Fact]
    public void TutorialBeaconsSpeakAndItsBossClearsIt()
    {
        LobbyWithJinx();
        Player.instance.quest.mainQuests[0].Clear();
        int gold = Player.instance.GetChampion("jx").gold;
        Run("call WorldMap.FloatQuestStage 102");
        Run("wait 0.3");
        Run("tap Stage_tutorial");
        Run("wait 1");
        Assert.Equal("Quest Stage", Scene());
        var lines = Play("Quest Stage", 200);

        foreach (var id in new[] { "move", "jump1", "jump2", "climb", "attack", "skill" })
            Assert.Contains(SpeechTable.GetSpeechScript("stage_tutorial_" + id).speechs.Last().text, lines);
        Assert.Equal("StoreScene", Scene());
        Assert.True(Player.instance.quest.mainQuests.Single(q => q.id == "102").CanClear());
        Assert.True(StageManager.gold > 0);
        Assert.Equal(gold + StageManager.gold, Player.instance.GetChampion("jx").gold);
    }

    /// <summary>Dying with no revives left in the defence stage ends the run without starting the stage again or
    /// spending its gold; Retry starts it afresh.</summary>
    [Fact]
    public void GameOverStartsTheStageOnlyOnRetry()
    {
        LobbyWithJinx();
        QuestStageManager.StartQuestStage("visit_my", new Stage.GenerateOption { championId = "jx", championSkin = "normal" });
        Run("wait 1");
        int starts = 0;
        QuestStageManager.OnStartQuestStage += id => starts++;
        StageManager.gold.Add(7);
        StageManager.champion.Hited(new Attack(1000, null));
        Run("wait 0.5");
        Run("tap Give Up");
        Run("wait 1");
        Assert.Equal(0, starts);
        Assert.Equal(7, (int)StageManager.gold);
        Run("call QuestStageManager.Retry");
        Run("wait 1");
        Assert.Equal(1, starts);
        Assert.Equal(0, (int)StageManager.gold);
    }

    /// <summary>Kill quest 107 open in the save: its start button opens Jinx's Bronze stage, whose checker counts the melee
    /// kills to success; the lobby shows the progress after the exit.</summary>
    [Fact]
    public void KillQuestFromTheLobbyFinishesInATierStage()
    {
        LobbyWithJinx();
        Player.instance.quest.FromSaveData(new JSONObject("{\"main quests\": [{\"id\": \"107\", \"progress\": 0}], \"cleared quests\": []}"));
        var quest = Player.instance.quest.mainQuests.Single();
        Run("call UI_QuestList.Float");
        Run("call Quest_107.OnClick");
        Run("tap QuestTier_start");
        Run("wait 0.3");
        Run("tap Stage_Bronze");
        Run("wait 1");
        Assert.Equal("Tier Stage", Scene());
        Assert.Contains("(0/3)", Program.Show("QuestCheckerUI"));
        for (int i = 0; i < 200 && !quest.CanClear(); i++) Play("Tier Stage", 1);

        Assert.Equal(3, (int)quest.progress);
        Assert.Contains("Success", Program.Show("QuestCheckerUI"));
        Run("call PausePanel.Float_");
        Run("tap Exit");
        Run("wait 2");
        Assert.Contains("(3/3)", Program.Show("Quest_107"));
    }
}
