using System.Reflection;
using Field;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class TierStageTests : GameTest
{
    [Fact]
    public void AKillScoresAndTheRunGoldIsCreditedOnExit()
    {
        SceneManager.LoadScene("Tier Stage");
        Run("wait 0.5");
        var champion = StageManager.champion;
        Monster killed = null;
        champion.OnKill += target => killed = killed ?? (Monster)target;
        Run("call GamePad.PressRight");
        Run("call GamePad.PressSkillA");
        for (int i = 0; i < 40 && killed == null; i++) Run("wait 0.5");

        Assert.NotNull(killed);
        Assert.Equal(0, (int)killed.hp);
        Assert.True((int)TierStageManager.score >= 100);   // each kill scores 100 and more with the combo
        Assert.True(champion.combo.combo >= 1);
        Assert.True((int)StageManager.gold >= 4);          // the start's three coins and one gold a kill
        var again = Monster.Generate("melee");             // the pool hands the dead monster out again, alive
        Assert.Same(killed, again);
        Assert.False(again.IsDead());
        Assert.Equal((int)again.maxHp, (int)again.hp);

        int gold = StageManager.gold;
        Run("call PausePanel.Float_");
        Run("tap Exit");
        Run("wait 2");
        Assert.Equal("StoreScene", SceneManager.GetActiveScene().name);
        Assert.Equal(gold, (int)Player.instance.GetChampion("il").gold);
        Run("tap Card_il");
        Assert.Contains($"goldText: \"{gold}\"", Program.Show("UI_Player"));
    }

    /// <summary>A coin bomb drops as many coins as it is given.</summary>
    [Fact]
    public void CoinBombDropsItsCount()
    {
        SceneManager.LoadScene("Tier Stage");
        Run("wait 0.5");
        int coins = Object.FindObjectsOfType<FloatingObject>().Length;
        CoinBomb.GenerateCoin(StageManager.champion.transform.position, 15);
        Assert.Equal(coins + 15, Object.FindObjectsOfType<FloatingObject>().Length);
    }

    /// <summary>The Silver jungle's portal, set to no gauge time, lets the champion through as soon as it enters.</summary>
    [Fact]
    public void PortalWithNoGaugeTimeFiresAtOnce()
    {
        TierStageEndTests.StartBronze(Tier.Silver);
        var portal = Program.Find("Go Jungle").GetComponent<Portal>();
        portal.transform.parent.GetComponent<CellGroup>().See();   // as when the champion reaches the jungle
        typeof(Portal).GetField("guagingTime", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(portal, 0f);
        Champion entered = null;
        portal.OnEvent += c => entered = c;
        StageManager.champion.transform.position = portal.transform.position;
        Run("wait 0.5");
        Assert.Same(StageManager.champion, entered);
    }
}
