// Stand-in for the Unity engine: Social and UnityEngine.SocialPlatforms; the default platform signs in a local user and keeps scores in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }

    public interface IScore
    {
        string leaderboardID { get; set; }
        long value { get; set; }
        DateTime date { get; }
        string formattedValue { get; }
        string userID { get; }
        int rank { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void Authenticate(ILocalUser user, Action<bool> callback);
        void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void LoadScores(string leaderboardID, Action<IScore[]> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }

    // The default platform: one local user that signs in on request; scores kept in memory.
    internal sealed class LocalPlatform : ISocialPlatform
    {
        internal sealed class User : ILocalUser
        {
            public string userName { get { return "Player"; } }
            public string id { get { return "local"; } }
            public bool authenticated { get; internal set; }
            public void Authenticate(Action<bool> callback) { Social.Active.Authenticate(this, callback); }
        }

        internal sealed class Score : IScore
        {
            public string leaderboardID { get; set; }
            public long value { get; set; }
            public DateTime date { get; internal set; }
            public string formattedValue { get { return value.ToString(); } }
            public string userID { get; internal set; }
            public int rank { get; internal set; }
        }

        readonly User user = new User();
        readonly Dictionary<string, List<Score>> boards = new Dictionary<string, List<Score>>();

        public ILocalUser localUser { get { return user; } }

        public void Authenticate(ILocalUser u, Action<bool> callback)
        {
            // The user passed in is ignored: this stub signs in its own local user and answers
            // true at once, where Unity's platform authenticates the user it is given.
            user.authenticated = true;
            callback?.Invoke(true);
        }

        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            callback?.Invoke(userIDs.Where(i => i == user.id).Select(i => (IUserProfile)user).ToArray());
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!user.authenticated) { callback?.Invoke(false); return; }
            List<Score> list;
            if (!boards.TryGetValue(board, out list)) boards[board] = list = new List<Score>();
            list.Add(new Score { leaderboardID = board, value = score, date = DateTime.Now, userID = user.id });
            callback?.Invoke(true);
        }

        // Highest first, ranked from 1.
        public void LoadScores(string leaderboardID, Action<IScore[]> callback)
        {
            List<Score> list;
            var sorted = boards.TryGetValue(leaderboardID, out list) ? list.OrderByDescending(s => s.value).ToArray() : new Score[0];
            for (int i = 0; i < sorted.Length; i++) sorted[i].rank = i + 1;
            callback?.Invoke(sorted);
        }

        public void ReportProgress(string achievementID, double value, Action<bool> callback)
        {
            Debug.Log("[Social] progress " + achievementID + " = " + value);
            callback?.Invoke(user.authenticated);
        }

        public void ShowAchievementsUI() { Debug.Log("[Social] achievements UI opened"); }
        public void ShowLeaderboardUI() { Debug.Log("[Social] leaderboard UI opened"); }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        static ISocialPlatform active;
        public static ISocialPlatform Active { get { return active ?? (active = new LocalPlatform()); } set { active = value; } }
        public static ILocalUser localUser { get { return Active.localUser; } }
        public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) { Active.LoadUsers(userIDs, callback); }
        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
    }
}
