// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms (Game Center / Google Play Games):
// a local user who always authenticates; there is no platform server, so a leaderboard loads no
// scores and a progress report is not sent (both answer false). Callbacks answer on the next frame,
// as the platform answers asynchronously.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IScore
    {
    }

    public interface IAchievement
    {
    }

    public interface ILeaderboard
    {
        string id { get; set; }
        IScore[] scores { get; }
        void LoadScores(Action<bool> callback);
    }

    internal class LocalUser : ILocalUser
    {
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
        public IScore[] scores { get; } = new IScore[0];

        public void LoadScores(Action<bool> callback)
        {
            PlayerLoop.Post(() => callback?.Invoke(false));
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
            PlayerLoop.Post(() => callback?.Invoke(false));
        }
    }
}
