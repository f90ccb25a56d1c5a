// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms (Game Center / Google Play Games):
// a local user who always authenticates, leaderboards with no scores, progress reports that succeed.
// Callbacks answer on the next frame, as the platform answers asynchronously.
using System;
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
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IScore
    {
        string leaderboardID { get; set; }
        long value { get; set; }
        string userID { get; }
        int rank { get; }
    }

    public interface IAchievement
    {
        string id { get; set; }
        double percentCompleted { get; set; }
        bool completed { get; }
    }

    public interface ILeaderboard
    {
        string id { get; set; }
        IScore[] scores { get; }
        bool loading { get; }
        void LoadScores(Action<bool> callback);
    }

    internal class LocalUser : ILocalUser
    {
        public string userName => "LocalUser";
        public string id => "local";
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            PlayerLoop.Post(() =>
            {
                authenticated = true;
                callback?.Invoke(true);
            });
        }
    }

    internal class Leaderboard : ILeaderboard
    {
        public string id { get; set; }
        public IScore[] scores { get; private set; } = new IScore[0];
        public bool loading => false;

        public void LoadScores(Action<bool> callback)
        {
            PlayerLoop.Post(() => callback?.Invoke(true));
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private static readonly ILocalUser user = new LocalUser();

        public static ILocalUser localUser => user;

        public static ILeaderboard CreateLeaderboard()
        {
            return new Leaderboard();
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            PlayerLoop.Post(() => callback?.Invoke(true));
        }
    }
}
