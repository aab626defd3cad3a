using Field;
using UnityEngine.SceneManagement;
using Xunit;

public class WorldMapTests : GameTest
{
    static void TapTwice(string card)
    {
        Run("wait 0.3");
        Run("tap " + card);
        Run("wait 0.3");
        Run("tap " + card);
        Run("wait 1");
    }

    /// <summary>Irelia at Bronze: Silver is locked and refuses, Gold is hidden; Bronze starts "Tier Stage" with her, her skin and the tier.</summary>
    [Fact]
    public void LockedTierRefusesAndOpenTierHandsOver()
    {
        TitleTests.TitleToLobby();
        Run("tap Card_il");
        Run("call UI_Player.StartStage");
        Assert.True(Program.Find("Stage_Silver_pn_lock").activeInHierarchy);
        Assert.False(Program.Find("Stage_Gold").activeInHierarchy);
        Assert.False(Program.Find("Stage_tutorial").activeInHierarchy);
        TapTwice("Stage_Silver");
        Assert.Equal("StoreScene", SceneManager.GetActiveScene().name);
        TapTwice("Stage_Bronze");
        Assert.Equal("Tier Stage", SceneManager.GetActiveScene().name);
        Assert.Equal(new Stage.GenerateOption { championId = "il", championSkin = "normal", tier = Tier.Bronze }, StageManager.option);
    }

    /// <summary>While quest 102 is open every tier is locked and its quest stage card starts "Quest Stage" with Jinx.</summary>
    [Fact]
    public void OpenQuestLocksTiersAndStartsItsQuestStage()
    {
        TitleTests.TitleToLobby();
        Player.instance.AcquireGem(5);
        Player.instance.GetChampion("jx").Purchase();
        Player.instance.quest.mainQuests[0].Clear();
        Run("call WorldMap.FloatQuestStage 102");
        Assert.True(Program.Find("Stage_Bronze_pn_lock").activeInHierarchy);
        TapTwice("Stage_Bronze");
        Assert.Equal("StoreScene", SceneManager.GetActiveScene().name);
        TapTwice("Stage_tutorial");
        Assert.Equal("Quest Stage", SceneManager.GetActiveScene().name);
        Assert.Equal(new Stage.GenerateOption { championId = "jx", championSkin = "normal", tier = Tier.Bronze }, StageManager.option);
    }
}
