/*
 * Opens the mini-game panel from the store lobby with JX selected and checks the ticket rules. A
 * run spends a ticket, plays until hp reaches zero, shows its score and pays JX's gold and the
 * gems on exit. Without a ticket the game won't start, and tickets come back one per period up to
 * a cap.
 */
using System;
using System.Reflection;
using MiniGame;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MiniGameTests : GameTest
{
    static Player_MiniGame Mini => Player_MiniGame.instance;
    static string Text(string path) => GameObject.Find(path).GetComponent<Text>().text;
    /// <summary>
    /// Moves the ticket clock by setting whenGetTicket through reflection to the given number of
    /// minutes before now.
    /// </summary>
    static void TicketClock(double minutesAgo) => typeof(Player_MiniGame).GetProperty("whenGetTicket").SetValue(Mini, DateTime.Now.AddMinutes(-minutesAgo));

    void OpenPanel()
    {
        SceneManager.LoadScene("StoreScene");
        Run("wait 0.2");
        Run("call UI_Player.FloatMiniGamePanel");
        Run("call Thumbnail_JX.Select true");
    }

    [Fact]
    public void RunCostsATicketEndsAtZeroHpAndPaysJinx()
    {
        OpenPanel();
        TicketClock(30);   // the lobby sat full for half an hour: spending now starts a fresh period
        Run("tap miniGameStartButton");
        // No input is sent, so 45 seconds lets the run end by itself at zero hp.
        Run("wait 45");
        var field = UnityEngine.Object.FindObjectOfType<MiniGameField_JX>();
        Assert.Equal(0, (int)field.hp);
        Assert.True(field.score > 0);
        Assert.Equal(((int)field.score).ToString(), Text("GameOverPanel/floatingUI/scoreText"));
        Assert.Equal(((int)field.score).ToString(), Text("GameOverPanel/floatingUI/highScoreText"));
        Assert.Equal(2, (int)Mini.ticket);
        var (gold, gem) = ((int)field.gold, (int)field.gem);

        Run("tap exitButton");
        Run("wait 3");
        Assert.Equal("StoreScene", SceneManager.GetActiveScene().name);
        Assert.Equal((gold, gem), ((int)Player.instance.GetChampion("jx").gold, (int)Player.instance.gem));
        Run("call UI_Player.FloatMiniGamePanel");
        Assert.Equal("High score " + (int)field.score, Text("LobbyMiniGamePanel/miniGamePanel/highScoreText"));
    }

    [Fact]
    public void NoTicketRefusesAndOneComesBackEachPeriod()
    {
        OpenPanel();
        Mini.ticket.v = 0;
        TicketClock(9);
        Run("wait 0.1");
        Run("tap miniGameStartButton");   // the button is off: nothing loads
        Assert.Equal("StoreScene", SceneManager.GetActiveScene().name);

        Run("call LobbyMiniGamePanel.StartSelectedGame");   // the scene itself refuses too
        Run("wait 5");
        Assert.Null(GameObject.Find("MiniGameField_JX/missile"));
        Assert.Equal(0, (int)Mini.ticket);

        Run("call GameOverPanel.Exit");
        Run("wait 0.2");
        TicketClock(21);   // two periods and a minute
        Run("call UI_Player.FloatMiniGamePanel");
        Assert.Equal(2, (int)Mini.ticket);
        Assert.True(GameObject.Find("miniGameStartButton").GetComponent<Button>().interactable);
        // Twenty-one minutes back gives two 10-minute periods and one minute into the third, so
        // the next ticket is about nine minutes off and the text begins (08:5.
        Assert.StartsWith("(08:5", Text("ticketWaitingTimeText"));
        TicketClock(100);
        Run("wait 0.1");
        // A hundred minutes would give ten tickets, yet the count stops at 3.
        Assert.Equal(3, (int)Mini.ticket);
    }
}
