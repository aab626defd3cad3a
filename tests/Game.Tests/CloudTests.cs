using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

public class CloudTests : GameTest
{
    static string Text(string name) => Program.Find(name).GetComponent<Text>().text;

    static void Lobby(bool signedIn)
    {
        Social.localUser.GetType().GetProperty("authenticated").SetValue(Social.localUser, signedIn);
        SceneManager.LoadScene("StoreScene");
        Run("wait 1");
    }

    [Fact]
    public void CloudSaveAndLoadBack()
    {
        Lobby(false);
        Run("call CouponSubmitUI.Submit GEM30");
        Run("tap CloudSaveButton"); // signed out: signs in, then saves
        Assert.Equal("저장 성공!", Text("MessageText"));
        Run("tap MessageOK");

        Run("call UI_Player.AdGem");
        Run("call AdDialog.Accept");
        Assert.NotEqual("30", Text("gemText"));

        Run("tap CloudLoadButton");
        Assert.Contains("저장된 레벨", Text("DialogText"));
        Run("tap DialogOK");
        Run("wait 3");
        Assert.Equal("TitleScene", SceneManager.GetActiveScene().name);

        PlayerLoop.Reset(); // the loaded player was written to the local save too
        Lobby(true);
        Assert.Equal("30", Text("gemText"));
    }

    /// <summary>Signed in, a Bronze clear reports its time to the champion's tier board, and a slower clear leaves it there.</summary>
    [Fact]
    public void RankingShowsTheFasterClearTime()
    {
        Lobby(true);
        TierStageEndTests.StartBronze();
        Run("wait 2");
        int fast = TierStageEndTests.ClearStage();
        TierStageEndTests.StartBronze();
        Run("wait 4");
        Assert.True(TierStageEndTests.ClearStage() > fast);
        Lobby(true);
        Run("tap RankingButton");
        Run("tap Champion_il");
        Run("wait 2");
        var row = Program.Find("ScoreRow(Clone)");
        Assert.Equal(new[] { "1", "Player", "00:0" + fast }, new[] { "txt_rank", "txt_name", "txt_score" }.Select(t => row.transform.Find(t).GetComponent<Text>().text));

        Run("tap Tier_Silver");
        Assert.False(row.activeSelf);
        Assert.Equal("0", Text("txt_rank"));
        SceneManager.LoadScene("StoreScene");
        PlayerLoop.Frame();
        Assert.Equal((int)Tier.Silver, PlayerPrefs.GetInt("CRU.Tier"));

        // A saved tier above il's drops to il's when the panel wakes, and nothing loads before its delay.
        PlayerPrefs.SetInt("CRU.Tier", (int)Tier.Platinum);
        Run("tap RankingButton");
        Assert.Equal("", Text("txt_name"));
        Run("wait 2");
        Assert.Equal("Player", Text("txt_name"));
    }
}
