/*
 * Drives the store lobby through taps and method calls to buy a champion with gems, a skin with
 * gold and an upgrade with gold, each refused first while the player can't pay. After each
 * purchase a restart reads the save back so the results can be checked. One test also follows a
 * chained speech and the exit prompt.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

public class LobbyTests : GameTest
{
    void Open()
    {
        SceneManager.LoadScene("StoreScene");
        Run("wait 0.2");
    }

    /// <summary>
    /// Ends the session and starts another on the same data folder, so everything asserted
    /// afterwards comes from the saved file.
    /// </summary>
    void Restart()
    {
        PlayerLoop.Quit();
        PlayerLoop.Reset();
        PlayerLoop.UseDataFolder(dataFolder);
        Open();
    }

    static bool Shown(string name) => Program.Find(name).activeInHierarchy;

    [Fact]
    public void ChampionIsBoughtWithGemsBehindItsConditions()
    {
        Open();
        Run("tap Card_jx");
        // With no gems yet the purchase is refused and a floating message shows; one gem ad then
        // covers the price, leaving 0.
        Run("call UI_PurchasePanel.Purchase");
        Assert.True(Shown("FloatingMessage"));
        Run("call FloatingMessage.Accept");
        Run("call UI_Player.AdGem");
        Run("call AdDialog.Accept");
        Run("call UI_PurchasePanel.Purchase");
        Run("call PurchaseDialog.Accept");
        var jx = Player.instance.GetChampion("jx");
        Assert.True(jx.isPurchased);
        Assert.Equal(0, (int)Player.instance.gem);
        Assert.Contains("Bronze", Program.Show("Card_jx"));

        // Master Yi needs Jinx at Silver: refused until Jinx clears Bronze, and the condition row follows.
        Player.instance.AcquireGem(20);
        Run("tap Card_my");
        // Purchase returns false while the condition is unmet and keeps the 20 gems; the later
        // purchase spends them all, so 0 + 20 − 20 = 0.
        Assert.False(Player.instance.GetChampion("my").Purchase());
        jx.ClearTierStage(Tier.Bronze);
        // The wait gives the panel a frame to redraw its condition row after the tier changes.
        Run("wait 0.1");
        Assert.True(Program.Find("jx(Silver)").transform.Find("check").gameObject.activeSelf);
        Run("call UI_PurchasePanel.Purchase");
        Run("call PurchaseDialog.Accept");

        Restart();
        Assert.True(Player.instance.GetChampion("my").isPurchased);
        Assert.Equal(Tier.Silver, (Tier)Player.instance.GetChampion("jx").tier);
        Assert.Equal(0, (int)Player.instance.gem);
    }

    [Fact]
    public void SkinIsBoughtWithGoldAndPicked()
    {
        Open();
        Run("tap Card_il");
        // Right moves the skin panel on to the pool skin, which is skins[1] in the check after the
        // restart.
        Run("call SkinPanel.Right");
        Run("call Skin_pool.Purchase");
        Assert.True(Shown("FloatingMessage"));
        Run("call UI_Player.AdGold");
        Run("call AdDialog.Accept");
        Run("call Skin_pool.Purchase");
        Run("call PurchaseDialog.Accept");
        Run("wait 0.1");
        Assert.Equal(50, (int)Player.instance.GetChampion("il").gold);
        // The chosen skin is kept in PlayerPrefs under stage_skin_il, and after the restart the
        // panel selects it again.
        Assert.Equal("pool", PlayerPrefs.GetString("stage_skin_il"));

        Restart();
        Run("tap Card_il");
        Assert.True(Player.instance.GetChampion("il").skins[1].isPurchased);
        Assert.Equal("pool", Object.FindObjectOfType<SkinPanel>().selectedSkin.id);
    }

    /// <summary>A speech's end may float the next speech, and a back press after an accepted dialog asks to exit.</summary>
    [Fact]
    public void NextSpeechAndBackAfterAnAcceptedDialog()
    {
        Open();
        SpeechDialog.FloatScript("quest_0", () => SpeechDialog.FloatScript("quest_101"), true);
        Run("call SpeechDialog.Skip");
        Run("wait 1");
        Assert.True(Shown("speechPanel"));
        Assert.NotEqual("", Program.Find("speechText").GetComponent<UnityEngine.UI.Text>().text);

        Run("call UI_Player.AdGem");
        Run("call AdDialog.Accept");
        Run("call AdRewardMessage.Accept");
        Run("key Escape");
        Run("wait 0.1");
        Assert.True(Shown("FloatingDialog"));
    }

    [Fact]
    public void UpgradeTakesGoldAndIsRefusedWithout()
    {
        Open();
        Run("tap Card_il");
        var hp = Player.instance.GetChampion("il").upgrades["hp"];
        Run("call Upgrade_hp.LevelUp");
        Assert.Equal(0, hp.level);
        Run("call UI_Player.AdGold");
        Run("call AdDialog.Accept");
        Run("call Upgrade_hp.LevelUp");
        // The cooltime level-up is refused with 70 gold left, while hp's first level was bought.
        Run("call Upgrade_cooltime.LevelUp");
        Assert.Equal((1, 70), (hp.level, (int)Player.instance.GetChampion("il").gold));
        Assert.Equal(0, Player.instance.GetChampion("il").upgrades["cooltime"].level);

        Restart();
        Assert.Equal((1, 70), (Player.instance.GetChampion("il").upgrades["hp"].level, (int)Player.instance.GetChampion("il").gold));
    }
}
