/*
 * Holds the player's mini-game state: a ticket count capped at maxTicket that refills by one each
 * ticketRecyclePeriod, and one MiniGameInfo per table entry. whenGetTicket marks the start of the
 * current recharge period, so the next ticket is due one period later. UpdateTicketCount settles
 * any due tickets before counts are read or spent. Each run's results update the high score, grant
 * gem and gold, and save.
 */
using Sirenix.OdinInspector;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Player_MiniGame : ISave {
    #region singleton
    static Player_MiniGame _instance;
    public static Player_MiniGame instance {
        get {
            if(_instance == null) {
                _instance = Player.instance.miniGame;
            }
            return _instance;    
        }
    }
    #endregion

    public Updatable<int> ticket;
    public readonly int maxTicket = 3;

    public TimeSpan ticketRecyclePeriod {
        get {
            return TimeSpan.FromMinutes(PlayerOption.ticketRecyclePeriod);
        }
    }

    [ShowInInspector]
    string m_whenGetTicket => whenGetTicket.ToString();
    [ShowInInspector]
    string m_timeToGetTicket => timeToGetTicket.ToString();

    public DateTime whenGetTicket { get; private set; }
    [ShowInInspector]
    public string ticketWaitingTime {
        get {
            UpdateTicketCount();
            TimeSpan span = (timeToGetTicket - DateTime.Now);

            // Uses the Minutes and Seconds components, so whole hours of waiting are not shown.
            return string.Format("{0:00}:{1:00}", span.Minutes, span.Seconds);
        }
    }

    private DateTime timeToGetTicket => whenGetTicket + ticketRecyclePeriod;

    public bool hasMaxTicket => ticket == maxTicket;
    public bool hasTicket => 0 < ticket;

    public List<MiniGameInfo> miniGameInfos { get; private set; }   

    public Player_MiniGame() {
        whenGetTicket = DateTime.Now;
        ticket = new Updatable<int>(maxTicket);
        ticket.v = maxTicket;

        miniGameInfos = new List<MiniGameInfo>();
        foreach(var data in MiniGame.MiniGameTable.GetDatas()) {
            miniGameInfos.Add(new MiniGameInfo(data));
        }
    }

    private MiniGameInfo GetMiniGameInfo(string gameId) {
        // Single throws unless exactly one info has this id.
        return miniGameInfos.Single(m => m.id == gameId);
    }

    public int GetHighScore(string gameId) {
        return GetMiniGameInfo(gameId).highScore;
    }

    public void UpdateTicketCount() {
        // While tickets are full, the period start keeps moving to now, so the next recharge
        // counts from the first spend.
        if (hasMaxTicket) {
            whenGetTicket = DateTime.Now;
            return;
        }

        // Each due ticket advances the period start by one period, and the call repeats. With a
        // 30-minute period, one ticket and a start 70 minutes ago, tickets arrive at 40 and 10
        // minutes ago; then, full, the start resets to now.
        if (timeToGetTicket < DateTime.Now) {
            ticket++;
            whenGetTicket += ticketRecyclePeriod;
            UpdateTicketCount();
        }
    }

    public void Play(MiniGameInfo info) {
        if (ticket == maxTicket) {
            // From full, the recharge period starts when play begins.
            whenGetTicket = DateTime.Now;
        }
        MiniGame.MiniGameField.Play(info.id);
    }

    public void SpendTicket() {
        // Brings the count up to date first; spent from full, the recharge period starts now.
        UpdateTicketCount();
        ticket--;
        Player.Save();
    }

    public void OnEndMiniGame(string gameId, string championId, int score, int gold, int gem) {

        var info = GetMiniGameInfo(gameId);
        info.NewScore(score);

        Player.instance.AcquireGem(gem);
        Player.instance.AcquireGold(championId, gold);

        Player.Save();
    }

    #region save
    public string GetIdentifier() {
        return "mini game";
    }

    public JSONObject ToSaveData() {
        var json = new JSONObject();

        json["ticket"] = new JSONObject(ticket);
        // Stored as ticks and rebuilt with new DateTime(ticks) in FromSaveData.
        json["whenGetTicket"] = new JSONObject(whenGetTicket.Ticks);
        json["infos"] = miniGameInfos.ToSaveData();

        return json;
    }

    public void FromSaveData(JSONObject json) {
        ticket.v = json["ticket"].i;
        whenGetTicket = new DateTime(json["whenGetTicket"].lng);
        miniGameInfos.RecoveryFromSaveData(json["infos"]);
    }
    #endregion
}
