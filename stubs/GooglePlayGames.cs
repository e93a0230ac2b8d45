// Stand-in for the Google Play Games plug-in (sign-in, achievements, leaderboards). Nothing is sent
// anywhere: sign-in succeeds unless the host's part sets RefuseSignIn, and what is reported while
// signed in is kept for the host's part to read.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        bool signedIn;

        public static PlayGamesPlatform Instance { get; private set; } = new PlayGamesPlatform();

        public static bool DebugLogEnabled { get; set; }

        /// <summary>Host's part: the next sign-ins are refused.</summary>
        public bool RefuseSignIn { get; set; }

        /// <summary>Host's part: the progress reported for each achievement.</summary>
        public Dictionary<string, double> ReportedProgress { get; } = new Dictionary<string, double>();

        /// <summary>Host's part: the score reported to each leaderboard.</summary>
        public Dictionary<string, long> ReportedScores { get; } = new Dictionary<string, long>();

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser { get { return this; } }

        public bool authenticated { get { return signedIn; } }

        public void Authenticate(Action<bool> callback)
        {
            signedIn = !RefuseSignIn;
            callback(signedIn);
        }

        public void SignOut() { signedIn = false; }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (signedIn) ReportedProgress[achievementID] = progress;
            callback(signedIn);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (signedIn) ReportedScores[board] = score;
            callback(signedIn);
        }

        public void ShowAchievementsUI() { Debug.Log("Play Games: achievements screen asked for"); }

        public void ShowLeaderboardUI() { Debug.Log("Play Games: leaderboard screen asked for"); }

        internal static void Reset() { Instance = new PlayGamesPlatform(); }
    }
}
