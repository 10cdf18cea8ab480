// Stand-in for Google Play Games: the platform, which signs in the one local player of this device.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;

namespace GooglePlayGames
{
    /// <summary>
    /// The games services for the one player of this device: its id is made on its first sign-in and
    /// kept in the device's PlayerPrefs, with whether it is still signed in there (what a silent sign-in
    /// asks). The server auth code names the id in plain form ("playgames:" and the id), which the
    /// server stand-in reads. The scores and unlocked achievements reported are kept per player while
    /// the process runs, and logged; the platform's own screens open nothing.
    /// </summary>
    public class PlayGamesPlatform
    {
        private const string PlayerIdKey = "GooglePlayGames.PlayerId";
        private const string SignedInKey = "GooglePlayGames.SignedIn";
        private const string AuthCodePrefix = "playgames:";

        private static readonly Dictionary<string, long> BestScores = new Dictionary<string, long>();
        private static readonly HashSet<string> UnlockedAchievements = new HashSet<string>();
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
        /// The signed-in player; its id and name are empty while no one is signed in.
        /// </summary>
        public PlayGamesLocalUser localUser
        {
            get { return user; }
        }

        /// <summary>
        /// Starts the platform anew, no one signed in. The configuration's scopes are granted at sign-in.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            instance = new PlayGamesPlatform();
        }

        /// <summary>
        /// Signs in the device's player at once (made on the first sign-in). A silent sign-in signs in
        /// only a player that signed in on this device and has not signed out.
        /// </summary>
        public void Authenticate(Action<bool> callback, bool silent)
        {
            bool signedIn = !silent || PlayerPrefs.GetInt(SignedInKey, 0) == 1;
            if (signedIn)
            {
                string id = PlayerPrefs.GetString(PlayerIdKey, string.Empty);
                if (id.Length == 0)
                {
                    id = "g" + Guid.NewGuid().ToString("N").Substring(0, 16);
                    PlayerPrefs.SetString(PlayerIdKey, id);
                }

                PlayerPrefs.SetInt(SignedInKey, 1);
                PlayerPrefs.Save();
                user.id = id;
                user.userName = "Player " + id.Substring(1, 6);
                Debug.Log("Play Games: " + user.userName + " (" + id + ") signed in.");
            }
            else
            {
                Debug.Log("Play Games: silent sign-in: no player is signed in on this device.");
            }

            if (callback != null)
            {
                callback(signedIn);
            }
        }

        /// <summary>
        /// True when a player is signed in, and it is this device's (one process may play several
        /// devices one after another, each with its own PlayerPrefs).
        /// </summary>
        public bool IsAuthenticated()
        {
            return user.id.Length > 0 && user.id == PlayerPrefs.GetString(PlayerIdKey, string.Empty);
        }

        public void SignOut()
        {
            Debug.Log("Play Games: " + user.userName + " signed out.");
            user.id = string.Empty;
            user.userName = string.Empty;
            PlayerPrefs.DeleteKey(SignedInKey);
            PlayerPrefs.Save();
        }

        public void GetServerAuthCode(Action<CommonStatusCodes, string> callback)
        {
            if (IsAuthenticated())
            {
                callback(CommonStatusCodes.Success, AuthCodePrefix + user.id);
            }
            else
            {
                callback(CommonStatusCodes.SignInRequired, null);
            }
        }

        /// <summary>
        /// The achievement of that id for the signed-in player (every id is one); null with no one
        /// signed in.
        /// </summary>
        public Achievement GetAchievement(string achievementId)
        {
            return IsAuthenticated() ? new Achievement { IsUnlocked = UnlockedAchievements.Contains(Key(achievementId)) } : null;
        }

        /// <summary>
        /// A progress of 100 unlocks the achievement.
        /// </summary>
        public void ReportProgress(string achievementId, double progress, Action<bool> callback)
        {
            if (!IsAuthenticated())
            {
                Refuse("ReportProgress", callback);
                return;
            }

            if (progress >= 100)
            {
                UnlockedAchievements.Add(Key(achievementId));
            }

            Debug.Log("Play Games: achievement " + achievementId + " at " + progress + "% for " + user.userName + ".");
            callback(true);
        }

        /// <summary>
        /// The board keeps the player's best score.
        /// </summary>
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!IsAuthenticated())
            {
                Refuse("ReportScore", callback);
                return;
            }

            long best;
            BestScores[Key(board)] = BestScores.TryGetValue(Key(board), out best) ? Math.Max(best, score) : score;
            Debug.Log("Play Games: score " + score + " on " + board + " for " + user.userName + ".");
            callback(true);
        }

        public void SetDefaultLeaderboardForUI(string leaderboardId)
        {
            defaultLeaderboardId = leaderboardId;
        }

        public void ShowAchievementsUI()
        {
            if (IsAuthenticated())
            {
                Debug.Log("Play Games: the achievements screen of " + user.userName + " opens nothing here.");
            }
            else
            {
                Refuse("ShowAchievementsUI", null);
            }
        }

        public void ShowLeaderboardUI()
        {
            if (IsAuthenticated())
            {
                long best;
                BestScores.TryGetValue(Key(defaultLeaderboardId), out best);
                Debug.Log("Play Games: the leaderboard screen of " + defaultLeaderboardId + " opens nothing here (best score of " + user.userName + ": " + best + ").");
            }
            else
            {
                Refuse("ShowLeaderboardUI (" + defaultLeaderboardId + ")", null);
            }
        }

        private static void Refuse(string call, Action<bool> callback)
        {
            Debug.LogWarning("Play Games: " + call + " needs a signed-in player.");
            if (callback != null)
            {
                callback(false);
            }
        }

        /// <summary>
        /// The signed-in player's own entry for a board or an achievement.
        /// </summary>
        private string Key(string id)
        {
            return user.id + "/" + id;
        }
    }
}
