// Stand-in for Google Play Games (GooglePlayGames): a local sign-in service on top of the engine's default Social platform;
// leaderboards return what was reported to them, the achievement and leaderboard screens only log that they opened.
using System;
using System.Linq;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;
        public static PlayGamesPlatform Instance => instance ?? (instance = new PlayGamesPlatform(PlayGamesClientConfiguration.DefaultConfiguration));

        readonly ISocialPlatform local;
        readonly ISavedGameClient savedGame = new LocalSavedGameClient();

        PlayGamesPlatform(PlayGamesClientConfiguration configuration)
        {
            // Every call below is passed to whatever Social platform was active when the instance
            // was made, so sign-in, users and scores stay on the device, whereas the Play Games
            // plugin talks to Google's servers.
            local = Social.Active is PlayGamesPlatform p ? p.local : Social.Active;
        }

        public ILocalUser localUser => local.localUser;
        public ISavedGameClient SavedGame => savedGame;
        public bool IsAuthenticated() => localUser.authenticated;
        public void Authenticate(ILocalUser user, Action<bool> callback) => local.Authenticate(user, callback);

        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) => local.LoadUsers(userIDs, callback);
        public void ReportScore(long score, string board, Action<bool> callback) => local.ReportScore(score, board, callback);
        public void LoadScores(string leaderboardID, Action<IScore[]> callback) => local.LoadScores(leaderboardID, callback);
        public void ReportProgress(string achievementID, double progress, Action<bool> callback) => local.ReportProgress(achievementID, progress, callback);
        public void ShowAchievementsUI() => local.ShowAchievementsUI();
        public void ShowLeaderboardUI() => local.ShowLeaderboardUI();

        // Called by src before loading scores; leaderboards need no set-up here.
        public void CreateLeaderboard() { }

        // Each player's best (lowest) time within the time span, lowest first; PlayerScore is the local user's (0 when none).
        public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection,
            LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
        {
            // The start and collection arguments are ignored, so PlayerCentered still gives the
            // top rows and Social still gives every player; Play Games would centre the rows on
            // the player or limit them to the player's social circle.
            local.LoadScores(leaderboardId, all =>
            {
                var now = DateTime.Now;
                // Here Daily means today's local calendar date, Weekly means the last seven days,
                // and ranks always go from lowest to highest value; Play Games resets its windows
                // at fixed times and sorts by the order configured for each leaderboard.
                var best = all
                    .Where(s => timeSpan == LeaderboardTimeSpan.AllTime
                        || (timeSpan == LeaderboardTimeSpan.Daily ? s.date.Date == now.Date : now - s.date <= TimeSpan.FromDays(7)))
                    .GroupBy(s => s.userID)
                    .Select(g => g.OrderBy(s => s.value).First())
                    .OrderBy(s => s.value)
                    .Select((s, i) => (IScore)new PlayGamesScore(s.date, leaderboardId, i + 1, s.userID, s.value))
                    .ToArray();
                var mine = best.FirstOrDefault(s => s.userID == localUser.id)
                    ?? new PlayGamesScore(now, leaderboardId, 0, localUser.id, 0);
                callback?.Invoke(new LeaderboardScoreData(leaderboardId)
                {
                    Scores = best.Take(Math.Max(0, rowCount)).ToArray(),
                    PlayerScore = mine,
                    ApproximateCount = (ulong)best.Length,
                });
            });
        }
    }

    public class PlayGamesScore : IScore
    {
        public PlayGamesScore(DateTime date, string leaderboardId, int rank, string playerId, long value)
        {
            this.date = date; leaderboardID = leaderboardId; this.rank = rank; userID = playerId; this.value = value;
        }

        public string leaderboardID { get; set; }
        public long value { get; set; }
        public DateTime date { get; }
        public string formattedValue => value.ToString();
        public string userID { get; }
        public int rank { get; }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardStart { TopScores = 1, PlayerCentered = 2 }
    public enum LeaderboardCollection { Public = 1, Social = 2 }
    public enum LeaderboardTimeSpan { Daily = 1, Weekly = 2, AllTime = 3 }
    public enum DataSource { ReadCacheOrNetwork, ReadNetworkOnly }

    public class LeaderboardScoreData
    {
        internal LeaderboardScoreData(string leaderboardId) { Id = leaderboardId; }
        public string Id { get; }
        public ulong ApproximateCount { get; internal set; }
        public IScore PlayerScore { get; internal set; }
        public IScore[] Scores { get; internal set; }
    }

    public struct PlayGamesClientConfiguration
    {
        public static readonly PlayGamesClientConfiguration DefaultConfiguration = new Builder().Build();
        public bool EnableSavedGames { get; private set; }

        public class Builder
        {
            bool savedGames;
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration { EnableSavedGames = savedGames };
        }
    }
}

// Namespaces src imports without using a name from them.
namespace GooglePlayGames.BasicApi.Events { internal static class Marker { } }
namespace GooglePlayGames.BasicApi.Quests { internal static class Marker { } }
namespace GooglePlayGames.BasicApi.Multiplayer { internal static class Marker { } }
namespace GooglePlayGames.Native { internal static class Marker { } }
