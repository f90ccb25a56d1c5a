// Stand-in for UnityEngine.Application (Unity engine application/device services): data folder from
// GAME_DATA_DIR, URLs and quit requests printed to the console, no rendering for screenshots.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        private const string DataDirVariable = "GAME_DATA_DIR";
        private const string DefaultDataDir = "savedata";

        public static int targetFrameRate { get; set; } = -1;

        // The app's version from the player settings.
        public static string version { get { return "1.0.0"; } }

        // The folder named by GAME_DATA_DIR, else ./savedata; made when first asked for.
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable(DataDirVariable);
                if (string.IsNullOrEmpty(dir))
                {
                    dir = DefaultDataDir;
                }
                dir = Path.GetFullPath(dir);
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "ja": return SystemLanguage.Japanese;
                    case "en": return SystemLanguage.English;
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        // Raised by Quit; the start ends the frame loop and the console on it.
        public static event Action quitting;

        public static void OpenURL(string url)
        {
            Debug.HostLog("OpenURL: " + url);
        }

        public static void Quit()
        {
            Debug.HostLog("Application.Quit");
            quitting?.Invoke();
        }

        // Nothing is rendered here, so there is no picture to write.
        public static void CaptureScreenshot(string filename)
        {
            Debug.Log("CaptureScreenshot: " + filename + " (nothing rendered)");
        }
    }
}
