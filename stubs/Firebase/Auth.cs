// Stand-in for Firebase Authentication (namespace Firebase.Auth): a sign-in stand-in. Anonymous
// sign-in makes a user with a fresh id; a Facebook credential signs in the user tied to that
// Facebook id. The accounts live in the server's file beside FIREBASE_DB; the signed-in user is
// remembered on the device (a file in Application.persistentDataPath, i.e. GAME_DATA_DIR).
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Firebase.Auth
{
    public class Credential
    {
        internal readonly string provider;
        internal readonly string token;

        internal Credential(string provider, string token)
        {
            this.provider = provider;
            this.token = token;
        }
    }

    public static class FacebookAuthProvider
    {
        public static Credential GetCredential(string accessToken)
        {
            return new Credential("facebook.com", accessToken);
        }
    }

    public sealed class FirebaseUser
    {
        internal FirebaseUser(string userId, JObject account)
        {
            UserId = userId;
            IsAnonymous = (bool?)account["anonymous"] ?? true;
            DisplayName = (string)account["displayName"] ?? string.Empty;
            string photo = (string)account["photoUrl"];
            PhotoUrl = string.IsNullOrEmpty(photo) ? null : new Uri(photo);
        }

        public string UserId { get; private set; }

        public string DisplayName { get; private set; }

        public Uri PhotoUrl { get; private set; }

        public bool IsAnonymous { get; private set; }
    }

    /// <summary>
    /// Has no SignOut method and no StateChanged event, both of which the real FirebaseAuth has;
    /// the remembered user changes only on the next sign-in.
    /// </summary>
    public sealed class FirebaseAuth
    {
        private const string DeviceFileName = "firebase_auth.json";
        private static readonly FirebaseAuth defaultInstance = new FirebaseAuth();
        private static readonly System.Random random = new System.Random();

        private FirebaseAuth()
        {
        }

        public static FirebaseAuth DefaultInstance { get { return defaultInstance; } }

        /// <summary>The user this device signed in last, while the server still knows the account.</summary>
        public FirebaseUser CurrentUser
        {
            get
            {
                string devicePath = DevicePath;
                if (!File.Exists(devicePath))
                {
                    return null;
                }
                string userId = (string)JObject.Parse(File.ReadAllText(devicePath))["uid"];
                if (string.IsNullOrEmpty(userId))
                {
                    return null;
                }
                return ServerFiles.WithJsonFile(ServerFiles.AccountsPath, false, accounts =>
                {
                    var account = accounts["users"]?[userId] as JObject;
                    return account == null ? null : new FirebaseUser(userId, account);
                });
            }
        }

        /// <summary>
        /// Always creates a new account, even when an anonymous user is already signed in; in that
        /// case Firebase hands back the existing anonymous user instead.
        /// </summary>
        public Task<FirebaseUser> SignInAnonymouslyAsync()
        {
            return ServerFiles.Answer(() =>
            {
                string userId = NewUserId();
                var account = new JObject { ["anonymous"] = true };
                ServerFiles.WithJsonFile(ServerFiles.AccountsPath, true, accounts => Users(accounts)[userId] = account);
                Remember(userId);
                return new FirebaseUser(userId, account);
            });
        }

        public Task<FirebaseUser> SignInWithCredentialAsync(Credential credential)
        {
            string facebookId = credential == null ? null : Facebook.Unity.FacebookAccounts.UserIdOfToken(credential.token);
            if (string.IsNullOrEmpty(facebookId))
            {
                // The task faults with InvalidOperationException, whereas Firebase Auth faults
                // with a FirebaseException carrying an auth error code.
                return ServerFiles.Fail<FirebaseUser>(new InvalidOperationException("The credential names no Facebook user of this device."));
            }
            return ServerFiles.Answer(() =>
            {
                string userId = null;
                JObject account = null;
                ServerFiles.WithJsonFile(ServerFiles.AccountsPath, true, accounts =>
                {
                    var links = accounts["facebook"] as JObject;
                    if (links == null)
                    {
                        links = new JObject();
                        accounts["facebook"] = links;
                    }
                    userId = (string)links[facebookId];
                    account = userId == null ? null : Users(accounts)[userId] as JObject;
                    if (account == null)
                    {
                        userId = NewUserId();
                        account = new JObject
                        {
                            ["anonymous"] = false,
                            ["facebookId"] = facebookId,
                            ["displayName"] = Facebook.Unity.FacebookAccounts.NameOf(facebookId),
                            ["photoUrl"] = Facebook.Unity.FacebookAccounts.PictureOf(facebookId),
                        };
                        Users(accounts)[userId] = account;
                        links[facebookId] = userId;
                    }
                    return true;
                });
                Remember(userId);
                return new FirebaseUser(userId, account);
            });
        }

        private static string DevicePath
        {
            get { return Path.Combine(Application.persistentDataPath, DeviceFileName); }
        }

        private static void Remember(string userId)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(DevicePath, new JObject { ["uid"] = userId }.ToString());
        }

        private static JObject Users(JObject accounts)
        {
            var users = accounts["users"] as JObject;
            if (users == null)
            {
                users = new JObject();
                accounts["users"] = users;
            }
            return users;
        }

        private static string NewUserId()
        {
            const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
            var id = new StringBuilder();
            lock (random)
            {
                for (int i = 0; i < 28; i++)
                {
                    id.Append(chars[random.Next(chars.Length)]);
                }
            }
            return id.ToString();
        }
    }
}
