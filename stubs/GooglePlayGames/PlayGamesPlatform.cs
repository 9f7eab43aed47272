// Stand-in for the Google Play Games plug-in: PlayGamesPlatform, a Social platform that talks to the
// same in-memory service as Unity's local platform (see UnityEngine/Social.cs).
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : Local
    {
        private static PlayGamesPlatform sInstance;

        /// <summary>Makes the (single) Play Games platform the active Social platform.</summary>
        public static PlayGamesPlatform Activate()
        {
            if (sInstance == null) sInstance = new PlayGamesPlatform();
            Social.Active = sInstance;
            return sInstance;
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            Social.LeaderboardUIOpened++;
        }

        public void SignOut()
        {
            Social.User.SignOut();
        }
    }
}
