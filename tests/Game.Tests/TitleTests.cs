/*
 * Walks from the title through the permission prompt into the lobby and checks how the save file
 * is made, read back and upgraded. A new player keeps an ad's gems after a restart, and a lone old
 * quest record gets a new player saved at the current version. A version 1 save is read back with
 * each upgrade step's fields added.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

public class TitleTests : GameTest
{
    /// <summary>Title, permission answered, Play: the lobby comes with the Player loaded (or made and saved).</summary>
    internal static void TitleToLobby()
    {
        SceneManager.LoadScene("TitleScene");
        Run("wait 0.5");
        Run("call PermissionMessage.Accept");
        Run("wait 0.5");
        Run("call TitleScene.Play");
        Run("wait 1");
        Assert.Equal("StoreScene", SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Restarts on the same data folder and re-enters through the title, so what follows is read
    /// from the save.
    /// </summary>
    internal void Restart()
    {
        PlayerLoop.Quit();
        PlayerLoop.Reset();
        PlayerLoop.UseDataFolder(dataFolder);
        TitleToLobby();
    }

    [Fact]
    public void NewPlayerIsSavedAndReadBack()
    {
        TitleToLobby();
        Run("call UI_Player.AdGem");
        Run("call AdDialog.Accept");
        Assert.Equal(5, (int)Player.instance.gem);
        Restart();
        Assert.Equal(5, (int)Player.instance.gem);
        Assert.True(Player.instance.GetChampion("il").isPurchased);
        Assert.False(Player.instance.GetChampion("jx").isPurchased);
        // A new player starts owning il at Bronze and without jx.
        Assert.Equal(Tier.Bronze, (Tier)Player.instance.GetChampion("il").tier);
    }

    /// <summary>A file holding only the old quest record has no player yet: one is made and saved beside it.</summary>
    [Fact]
    public void QuestRecordAloneGetsANewPlayerSaved()
    {
        FileManager.SaveData("QUEST", new JSONObject("{\"quest id\": 101, \"save data\": {\"currentProgress\": 0}}"));
        TitleToLobby();
        Assert.Equal(FileManager.GetVersion(), FileManager.LoadData("Data")["version"].i);
        Assert.True(Player.instance.GetChampion("il").isPurchased);
    }

    [Fact]
    public void Version1SaveIsUpgradedStepByStep()
    {
        FileManager.SaveData("QUEST", new JSONObject("{\"quest id\": 101, \"save data\": {\"currentProgress\": 0}}"));
        FileManager.SaveData("Data", new JSONObject("{\"version\": 1, \"data\": {\"gem\": 12, \"champion\": {" +
            "\"il\": {\"tier\": 2, \"isPurchased\": true, \"gold\": 120, \"upgrades\": {\"hp\": 3}, \"skins\": {\"normal\": true}}," +
            "\"jx\": {\"tier\": 1, \"isPurchased\": true, \"gold\": 40, \"upgrades\": {}, \"skins\": {\"normal\": true, \"pool\": true}}," +
            "\"my\": {\"tier\": 0, \"isPurchased\": false, \"gold\": 0, \"upgrades\": {}, \"skins\": {\"normal\": true}}}}}"));

        // Loading the player data brings the version 1 record up through the upgrade steps; each
        // check below looks for a field one step adds.
        var data = FileManager.LoadPlayerData();
        Assert.Equal(0, data["champion"]["il"]["high score"].i);                      // 1
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, data["id"].str);              // 2
        Assert.True(data.HasField("elapsed time") && data.HasField("can ad gem time"));// 3, 4
        Assert.Equal("101", data["quest"]["main quests"][0]["id"].str);               // 5
        Assert.True(data.HasField("mini game"));                                      // 6
        Assert.Equal(0, data["coupon"]["used"].list.Count);                           // 9

        TitleToLobby();
        var il = Player.instance.GetChampion("il");
        // il's stored tier 2 reads back as Silver, with its gold and hp level kept.
        Assert.Equal((Tier.Silver, 120, 3), ((Tier)il.tier, (int)il.gold, il.upgrades["hp"].level));
        Assert.True(Player.instance.GetChampion("jx").skins[1].isPurchased);
        Assert.Equal(12, (int)Player.instance.gem);
        Run("call UI_Player.AdGem");
        Run("call AdDialog.Accept");
        // Accepting the ad saves the player, which rewrites the file at version 10 with 12 + 6 =
        // 18 gems.
        Assert.Equal(10, FileManager.LoadData("Data")["version"].i);
        Assert.Equal(18, FileManager.LoadData("Data")["data"]["gem"].i);
    }
}
