// Stand-in for the Firebase Unity SDK core (namespace Firebase: FirebaseApp, DependencyStatus).
// Dependencies always check out; a test may set StandInDependencyStatus to follow the error branch.
// Also holds the shared plumbing of the Firebase stand-ins: where the "server" files live and
// how task results are handed back on the frame loop.
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available,
        UnavailableDisabled,
        UnavailableInvalid,
        UnavailableMissing,
        UnavailablePermission,
        UnavailableUpdaterequired,
        UnavailableUpdating,
        UnavailableOther,
    }

    public sealed class FirebaseApp
    {
        private static FirebaseApp defaultApp;

        /// <summary>What CheckDependencies answers; only a test sets anything else.</summary>
        public static DependencyStatus StandInDependencyStatus = DependencyStatus.Available;

        static FirebaseApp()
        {
            PlayerLoop.OnReset += () => StandInDependencyStatus = DependencyStatus.Available;
        }

        private FirebaseApp()
        {
        }

        public static DependencyStatus CheckDependencies()
        {
            return StandInDependencyStatus;
        }

        public static Task<DependencyStatus> FixDependenciesAsync()
        {
            return ServerFiles.Answer(() => StandInDependencyStatus);
        }

        public static FirebaseApp Create()
        {
            if (defaultApp == null)
            {
                defaultApp = new FirebaseApp();
            }
            return defaultApp;
        }
    }

    /// <summary>
    /// The files that play the server (beside FIREBASE_DB, shared by every run) and the frame-loop
    /// completion of task results.
    /// </summary>
    internal static class ServerFiles
    {
        public static string DatabasePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("FIREBASE_DB");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine("savedata", "firebase.json");
                }
                return Path.GetFullPath(path);
            }
        }

        private static string Beside(string suffix)
        {
            string db = DatabasePath;
            return Path.Combine(Path.GetDirectoryName(db), Path.GetFileNameWithoutExtension(db) + suffix);
        }

        public static string AccountsPath { get { return Beside(".accounts.json"); } }

        public static string StorageFolder { get { return Beside(".storage"); } }

        /// <summary>
        /// Reads the JSON file under an exclusive lock, lets <paramref name="work"/> look at or change
        /// it and, when <paramref name="write"/>, saves it again before the lock is let go.
        /// </summary>
        public static T WithJsonFile<T>(string path, bool write, Func<JObject, T> work)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            for (int attempt = 0; ; attempt++)
            {
                FileStream stream;
                try
                {
                    stream = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
                }
                catch (IOException) when (attempt < 400)
                {
                    Thread.Sleep(5);
                    continue;
                }
                using (stream)
                {
                    string text = new StreamReader(stream).ReadToEnd();
                    JObject root = new JObject();
                    if (!string.IsNullOrWhiteSpace(text))
                    {
                        // Strings stay strings (no date guessing), as the server keeps them.
                        var reader = new JsonTextReader(new StringReader(text)) { DateParseHandling = DateParseHandling.None };
                        root = JObject.Load(reader);
                    }
                    T result = work(root);
                    if (write)
                    {
                        stream.Position = 0;
                        stream.SetLength(0);
                        var writer = new StreamWriter(stream);
                        writer.Write(root.ToString(Formatting.Indented));
                        writer.Flush();
                    }
                    return result;
                }
            }
        }

        /// <summary>A task whose result is handed over on the frame loop at the next frame.</summary>
        public static Task<T> Answer<T>(Func<T> work)
        {
            var source = new TaskCompletionSource<T>();
            T result;
            try
            {
                result = work();
            }
            catch (Exception e)
            {
                PlayerLoop.Post(() => source.SetException(e));
                return source.Task;
            }
            PlayerLoop.Post(() => source.SetResult(result));
            return source.Task;
        }

        public static Task<T> Fail<T>(Exception error)
        {
            var source = new TaskCompletionSource<T>();
            PlayerLoop.Post(() => source.SetException(error));
            return source.Task;
        }
    }
}
