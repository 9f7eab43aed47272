// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms and its
// GameCenter platform). No online service: every platform talks to one in-memory sign-in and
// leaderboard service. A local user signs in at once (unless a test set RefuseSignIn); scores and
// achievement progress reported while signed in are kept in Social's dictionaries, and opening a
// UI is counted.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        private static ISocialPlatform sActive;

        /// <summary>The active platform; a plain local platform until PlayGamesPlatform.Activate.</summary>
        public static ISocialPlatform Active
        {
            get { return sActive ?? (sActive = new Local()); }
            set { sActive = value; }
        }

        public static ILocalUser localUser { get { return Active.localUser; } }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Active.ReportProgress(achievementID, progress, callback);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }

        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }

        public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }

        // The in-memory service (test-readable).

        /// <summary>Last score reported per leaderboard id.</summary>
        public static readonly Dictionary<string, long> ReportedScores = new Dictionary<string, long>();
        /// <summary>Last progress reported per achievement id.</summary>
        public static readonly Dictionary<string, double> ReportedProgress = new Dictionary<string, double>();
        /// <summary>How often the achievements UI was opened.</summary>
        public static int AchievementsUIOpened;
        /// <summary>How often a leaderboard UI was opened (all boards or one).</summary>
        public static int LeaderboardUIOpened;

        /// <summary>Test entry point: while true, a sign-in is refused (the player cancels it).</summary>
        public static bool RefuseSignIn;

        internal static readonly LocalUser User = new LocalUser();

        /// <summary>Test entry point: sign out, forget reports and UI openings, back to the local platform.</summary>
        public static void ResetForTest()
        {
            sActive = null;
            User.SignOut();
            RefuseSignIn = false;
            ReportedScores.Clear();
            ReportedProgress.Clear();
            AchievementsUIOpened = 0;
            LeaderboardUIOpened = 0;
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }

    /// <summary>The one local user of the in-memory service.</summary>
    public class LocalUser : ILocalUser
    {
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            if (!Social.RefuseSignIn) authenticated = true;
            if (callback != null) callback(authenticated);
        }

        public void SignOut()
        {
            authenticated = false;
        }
    }

    /// <summary>The default platform; others derive from it and share its service.</summary>
    public class Local : ISocialPlatform
    {
        public ILocalUser localUser { get { return Social.User; } }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            bool ok = Social.User.authenticated;
            if (ok) Social.ReportedProgress[achievementID] = progress;
            if (callback != null) callback(ok);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = Social.User.authenticated;
            if (ok) Social.ReportedScores[board] = score;
            if (callback != null) callback(ok);
        }

        public void ShowAchievementsUI()
        {
            Social.AchievementsUIOpened++;
        }

        public void ShowLeaderboardUI()
        {
            Social.LeaderboardUIOpened++;
        }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    public class GameCenterPlatform : Local
    {
        /// <summary>Clears all achievement progress and calls back true.</summary>
        public static void ResetAllAchievements(Action<bool> callback)
        {
            Social.ReportedProgress.Clear();
            if (callback != null) callback(true);
        }
    }
}
