// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms). Until a
// platform is activated, no one can sign in and nothing is reported.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// Unity's own interfaces declare more members than these, such as loading scores and friends.
    /// </summary>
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
    }
}

namespace UnityEngine
{
    public static class Social
    {
        sealed class NoPlatform : ISocialPlatform, ILocalUser
        {
            public ILocalUser localUser { get { return this; } }
            public bool authenticated { get { return false; } }
            public void Authenticate(Action<bool> callback) { callback(false); }
            public void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback(false); }
            public void ReportScore(long score, string board, Action<bool> callback) { callback(false); }
            public void ShowAchievementsUI() { Debug.Log("No social platform to show achievements"); }
        }

        public static ISocialPlatform Active { get; set; } = new NoPlatform();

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

        /// <summary>
        /// Reset has no counterpart in Unity's Social class. It puts back the platform that refuses
        /// everything.
        /// </summary>
        internal static void Reset() { Active = new NoPlatform(); }
    }
}
