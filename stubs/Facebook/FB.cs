// Stand-in for the Facebook SDK for Unity (namespace Facebook.Unity, 7.x API): a sign-in stand-in.
// Init succeeds; log-in succeeds with a local Facebook user of this device (id kept in
// GAME_DATA_DIR) and a token; /me/friends answers an empty list; app invites answer cancelled.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET,
    }

    public interface IResult
    {
        string Error { get; }

        bool Cancelled { get; }

        string RawResult { get; }

        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IGraphResult : IResult
    {
        IList<object> ResultList { get; }
    }

    public interface IAppInviteResult : IResult
    {
    }

    /// <summary>
    /// Holds only the token string and the user id; the real AccessToken also carries expiry time,
    /// permissions and last refresh time.
    /// </summary>
    public sealed class AccessToken
    {
        internal AccessToken(string tokenString, string userId)
        {
            TokenString = tokenString;
            UserId = userId;
        }

        /// <summary>The token saved on this device, or null while logged out.</summary>
        public static AccessToken CurrentAccessToken
        {
            get { return FacebookAccounts.SavedToken(); }
        }

        public string TokenString { get; private set; }

        public string UserId { get; private set; }
    }

    internal sealed class Result : ILoginResult, IGraphResult, IAppInviteResult
    {
        public string Error { get; set; }

        public bool Cancelled { get; set; }

        public string RawResult { get; set; }

        public IDictionary<string, object> ResultDictionary { get; set; }

        public IList<object> ResultList { get; set; }

        public AccessToken AccessToken { get; set; }
    }

    public static class FB
    {
        static FB()
        {
            PlayerLoop.OnReset += () => IsInitialized = false;
        }

        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// Reads the saved token file, so it can be true before Init has run; in the real SDK it
        /// stays false until Init completes.
        /// </summary>
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        /// <summary>
        /// Needs no app id and ignores onHideUnity and authResponse; the real Init reads the app id
        /// from the Facebook settings and loads the SDK before calling back.
        /// </summary>
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            if (onInitComplete != null)
            {
                PlayerLoop.Post(() => onInitComplete());
            }
        }

        /// <summary>
        /// Only writes a log line; the real ActivateApp sends an app-activation event to Facebook.
        /// </summary>
        public static void ActivateApp()
        {
            Debug.Log("Facebook: app activated");
        }

        /// <summary>
        /// Ignores permissions and shows no login dialog, so the result is never cancelled and
        /// never an error, unlike the real SDK, where the player can refuse.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            AccessToken token = FacebookAccounts.LogIn();
            var result = new Result
            {
                AccessToken = token,
                RawResult = new JObject { ["access_token"] = token.TokenString, ["user_id"] = token.UserId }.ToString(),
                ResultDictionary = new Dictionary<string, object> { { "access_token", token.TokenString }, { "user_id", token.UserId } },
            };
            Deliver(callback, result);
        }

        public static void LogOut()
        {
            FacebookAccounts.LogOut();
        }

        /// <summary>Graph requests: "/me/friends" and any other answer an empty data list.</summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            // Query, method and formData are never read, and no request reaches the Graph API as
            // it does with the real FB.API.
            var result = new Result
            {
                RawResult = "{\"data\":[]}",
                ResultDictionary = new Dictionary<string, object> { { "data", new List<object>() } },
                ResultList = new List<object>(),
            };
            if (!IsLoggedIn)
            {
                result.Error = "Not logged in to Facebook.";
            }
            Deliver(callback, result);
        }

        private static void Deliver<T>(FacebookDelegate<T> callback, T result) where T : IResult
        {
            if (callback != null)
            {
                PlayerLoop.Post(() => callback(result));
            }
        }

        public static class Mobile
        {
            /// <summary>The invite dialog is closed by the player: answers cancelled.</summary>
            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null)
            {
                Debug.HostLog("Facebook: app invite dialog for " + appLinkUrl);
                Deliver(callback, new Result { Cancelled = true, RawResult = "{\"cancelled\":true}" });
            }
        }
    }

    /// <summary>
    /// The Facebook account of this device (a file in GAME_DATA_DIR) and the token rules the
    /// Firebase Auth stand-in uses to tell whose token it was given.
    /// </summary>
    internal static class FacebookAccounts
    {
        private const string FileName = "facebook.json";
        private const string TokenPrefix = "FBTOKEN.";
        private static readonly System.Random random = new System.Random();

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, FileName); }
        }

        private static JObject Load()
        {
            return File.Exists(FilePath) ? JObject.Parse(File.ReadAllText(FilePath)) : new JObject();
        }

        private static void Save(JObject data)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, data.ToString());
        }

        public static AccessToken SavedToken()
        {
            JObject data = Load();
            string token = (string)data["token"];
            return string.IsNullOrEmpty(token) ? null : new AccessToken(token, (string)data["userId"]);
        }

        public static AccessToken LogIn()
        {
            JObject data = Load();
            string userId = (string)data["userId"];
            if (string.IsNullOrEmpty(userId))
            {
                lock (random)
                {
                    userId = "10" + random.Next(100000000, 999999999).ToString() + random.Next(10000, 99999).ToString();
                }
                data["userId"] = userId;
            }
            string token = TokenPrefix + userId + "." + Guid.NewGuid().ToString("N");
            data["token"] = token;
            Save(data);
            return new AccessToken(token, userId);
        }

        public static void LogOut()
        {
            JObject data = Load();
            data.Remove("token");
            Save(data);
        }

        public static string UserIdOfToken(string token)
        {
            if (token == null || !token.StartsWith(TokenPrefix))
            {
                return null;
            }
            string rest = token.Substring(TokenPrefix.Length);
            int dot = rest.IndexOf('.');
            return dot <= 0 ? null : rest.Substring(0, dot);
        }

        public static string NameOf(string userId)
        {
            return "FB User " + userId.Substring(Math.Max(0, userId.Length - 4));
        }

        public static string PictureOf(string userId)
        {
            return "facebook-standin://picture/" + userId;
        }
    }
}
