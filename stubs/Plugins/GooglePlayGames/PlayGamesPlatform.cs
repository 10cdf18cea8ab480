// Stand-in for Google Play Games: the platform, which never signs a player in.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;

namespace GooglePlayGames
{
    /// <summary>
    /// The games services. No player is ever signed in: authentication reports failure, and every call
    /// that needs a signed-in player answers that it failed or has nothing.
    /// </summary>
    public class PlayGamesPlatform
    {
        private static PlayGamesPlatform instance;

        private readonly PlayGamesLocalUser user = new PlayGamesLocalUser();
        private string defaultLeaderboardId;

        private PlayGamesPlatform()
        {
        }

        public static PlayGamesPlatform Instance
        {
            get { return instance ?? (instance = new PlayGamesPlatform()); }
        }

        /// <summary>
        /// The player on this device; never signed in.
        /// </summary>
        public PlayGamesLocalUser localUser
        {
            get { return user; }
        }

        /// <summary>
        /// Starts the platform anew. The configuration's scopes would be asked for at sign-in, which never
        /// happens.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            instance = new PlayGamesPlatform();
        }

        /// <summary>
        /// Signs no one in: the callback gets false at once, silent or not.
        /// </summary>
        public void Authenticate(Action<bool> callback, bool silent)
        {
            if (callback != null)
            {
                callback(false);
            }
        }

        public bool IsAuthenticated()
        {
            return false;
        }

        /// <summary>
        /// No one is signed in, so there is no one to sign out.
        /// </summary>
        public void SignOut()
        {
        }

        public void GetServerAuthCode(Action<CommonStatusCodes, string> callback)
        {
            if (callback != null)
            {
                callback(CommonStatusCodes.SignInRequired, null);
            }
        }

        /// <summary>
        /// Null: achievements are loaded for a signed-in player only.
        /// </summary>
        public Achievement GetAchievement(string achievementId)
        {
            return null;
        }

        public void ReportProgress(string achievementId, double progress, Action<bool> callback)
        {
            Refuse("ReportProgress", callback);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Refuse("ReportScore", callback);
        }

        public void SetDefaultLeaderboardForUI(string leaderboardId)
        {
            defaultLeaderboardId = leaderboardId;
        }

        public void ShowAchievementsUI()
        {
            Refuse("ShowAchievementsUI", null);
        }

        public void ShowLeaderboardUI()
        {
            Refuse("ShowLeaderboardUI (" + defaultLeaderboardId + ")", null);
        }

        private static void Refuse(string call, Action<bool> callback)
        {
            Debug.LogWarning("Play Games: " + call + " needs a signed-in player.");
            if (callback != null)
            {
                callback(false);
            }
        }
    }
}
