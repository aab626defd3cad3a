using System.Reflection;
using Field;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class TierStageEndTests : GameTest
{
    /// <summary>Walk and fight to the Bronze boss, skip its intro, kill it: the clear raises Irelia to Silver
    /// and after the wait the select panel's Next starts the Silver stage; its Exit shows Silver open on the world map.</summary>
    [Fact]
    public void BossClearRaisesTheTierAndNextStartsIt()
    {
        StartBronze();
        var card = Player.instance.GetChampion("il");
        var arrived = Tier.UnRanked;
        ChampionCard.Event_NewTier += (c, t) => arrived = t;   // analytics "stage_arrive" listens
        Run("call GamePad.PressSkillA");
        for (int i = 0; i < 90 && card.tier.v == Tier.Bronze; i++)
        {
            Run("call GamePad.PressRight");
            Run("wait 1");
            Run("key Space");   // skips the boss intro, which releases the pad
            Run("up Space");
        }
        Assert.Equal(Tier.Silver, card.tier.v);
        Assert.Equal(Tier.Silver, arrived);
        Assert.True(Time.timeScale < 1);                   // the kill plays in slow motion
        int gold = StageManager.gold;
        Run("wait 9");
        Assert.True(StageManager.gold > gold);             // and drops coins

        Assert.Contains("\"You can now choose the next tier!\"", Program.Show("StageSelectPanel"));
        Run("tap Next");
        Run("wait 1");
        Assert.Equal(Tier.Silver, StageManager.tier);
        Run("call PausePanel.Float_");
        Run("tap Exit");
        Run("wait 2");
        Run("tap Card_il");
        Run("call UI_Player.StartStage");
        Assert.False(Program.Find("Stage_Silver_pn_lock").activeInHierarchy);
    }

    /// <summary>Starts Irelia's Bronze stage as the world map does (a stage left open by an earlier test would keep its tier).</summary>
    internal static void StartBronze(Tier tier = Tier.Bronze)
    {
        TierStageManager.StartTierStage(new Stage.GenerateOption { tier = tier, championId = "il", championSkin = "normal" });
        Run("wait 1");
    }

    /// <summary>Ends the running stage with a clear, as its boss's death does; returns the clear's time in whole seconds.</summary>
    internal static int ClearStage()
    {
        typeof(Stage).GetMethod("Clear", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Object.FindObjectOfType<TierStage>(), null);
        int seconds = (int)StageManager.elapsedTime;
        Run("wait 1");
        return seconds;
    }

    /// <summary>A first Gold clear asks for the rate prompt, which the lobby then floats; a replay of Gold asks again for nothing.</summary>
    [Fact]
    public void FirstGoldClearAsksForTheRatePrompt()
    {
        StartBronze();
        Player.instance.GetChampion("il").tier.v = Tier.Gold;
        StartBronze(Tier.Gold);
        ClearStage();
        Assert.Equal(Tier.Platinum, Player.instance.GetChampion("il").tier.v);
        Assert.Equal(1, PlayerPrefs.GetInt("GO ANDROID STORE", 0));
        Assert.Equal("gold clear", PlayerPrefs.GetString("STORE EVENT SENDER"));

        SceneManager.LoadScene("StoreScene");
        Run("wait 1");
        Assert.True(Program.Find("MarketDialog").activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("GO ANDROID STORE", 0));
        StartBronze(Tier.Gold);
        ClearStage();
        Assert.Equal(0, PlayerPrefs.GetInt("GO ANDROID STORE", 0));
    }

    static Champion Die()
    {
        var champion = StageManager.champion;
        champion.Hited(new Attack(1000, null));
        Run("wait 0.5");
        return champion;
    }

    /// <summary>Short of the TierTable price the gold revive is refused; giving up ends the run. On the retry,
    /// with the price in hand, the revive is paid; once the revives are used up a death is game over.</summary>
    [Fact]
    public void GoldReviveIsPaidOrRefusedThenGameOver()
    {
        StartBronze();
        var card = Player.instance.GetChampion("il");
        Die();
        Assert.Contains("Title: \"Revive? (1/3)\"", Program.Show("ResurrectionPanel"));
        Assert.Contains("Gold: \"100\"", Program.Show("Gold Revive"));
        Run("tap Gold Revive");
        Assert.True(StageManager.champion.isDead);
        Run("tap Give Up");
        Run("wait 5");
        Assert.Contains("Text: \"Bronze\"", Program.Show("TierStageGameOverPanel"));
        Run("call TierStageGameOverPanel.Retry");
        Run("wait 1");

        card.AcquireGold(150);
        var champion = Die();
        Run("tap Gold Revive");
        Assert.False(champion.isDead);
        Assert.Equal(50, (int)card.gold);
        Assert.Equal(1f, Time.timeScale);
        for (int i = 2; i <= 3; i++)
        {
            Run("wait 3.5");                               // past the revive's invincibility
            Die();
            Assert.Contains($"Revive? ({i}/3)", Program.Show("ResurrectionPanel"));
            Run("tap Ad Revive");
        }
        Run("wait 3.5");
        Die();
        Assert.False(Program.Find("ResurrectionPanel").transform.GetChild(0).gameObject.activeSelf);
        Run("wait 5");
        Assert.True(Program.Find("TierStageGameOverPanel").transform.GetChild(0).gameObject.activeSelf);
        Run("call TierStageGameOverPanel.Exit");
        Run("wait 2");
        Assert.Equal("StoreScene", SceneManager.GetActiveScene().name);
    }

    /// <summary>The back button pauses the stage (time stands still) and Resume, or the back button again, lets it run.</summary>
    [Fact]
    public void PauseStopsTimeAndResumeRestartsIt()
    {
        StartBronze();
        Run("key Escape");
        Run("up Escape");
        float time = Time.time;
        Run("wait 1");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(time, Time.time);
        Assert.Contains("Resume [button]", Program.Show("PausePanel"));
        Run("tap Resume");
        Run("wait 1");
        Assert.True(Time.time > time + 0.9f);
        Run("key Escape");
        Run("up Escape");
        Assert.Equal(0f, Time.timeScale);
        Run("key Escape");
        Run("up Escape");
        Assert.Equal(1f, Time.timeScale);
    }
}
