/*
 * Checks in the store lobby that a gem ad and a gold ad each pay once when accepted, gems to the
 * player and gold to the tapped champion, and that asking again at once is refused as EARLY
 * without opening the dialog or paying.
 */
using UnityEngine.SceneManagement;
using Xunit;

public class AdTests : GameTest
{
    [Fact]
    public void AdsPayThenAreRefusedAsEarly()
    {
        SceneManager.LoadScene("StoreScene");
        Run("wait 0.2");
        var player = Player.instance;
        var il = player.GetChampion("il");
        il.ClearTierStage(Tier.Silver);   // tiers il Gold + jx UnRanked + my UnRanked: 5 + 3/2 gems
        Run("tap Card_il");

        Run("call UI_Player.AdGem");
        Run("call AdDialog.Accept");
        Assert.Equal(6, (int)player.gem);
        Assert.Contains("\"6\"", Program.Show("GetAdRewardMessage"));
        Run("call UI_Player.AdGem");
        Assert.False(Program.Find("AdDialog").activeSelf);
        Assert.Equal(Player.AdState.EARLY, player.CanAdGem());
        Assert.Equal(6, (int)player.gem);

        Run("call UI_Player.AdGold");
        Run("call AdDialog.Accept");
        Assert.Equal(200, (int)il.gold);   // TierTable: Gold tier pays 200
        Run("call UI_Player.AdGold");
        Assert.False(Program.Find("AdDialog").activeSelf);
        Assert.Equal(ChampionCard.AdGoldState.EARLY, il.CanAdGold());
        Assert.Equal(200, (int)il.gold);
        // The refused gold ad shows a wait just under ten minutes, 09:5x, since the ad was taken
        // moments before.
        Assert.Contains("adGoldTimeText: \"09:5", Program.Show("UI_Player"));
    }
}
