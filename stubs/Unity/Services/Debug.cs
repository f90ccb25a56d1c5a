// Stand-in for UnityEngine.Debug, UnityEngine.ILogger and UnityEngine.Logger (Unity engine logging):
// messages go to the console's log buffer (DevConsole), which the console prints after each command.
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public interface ILogger
    {
        bool logEnabled { get; set; }
        void Log(LogType logType, object message);
    }

    public class Logger : ILogger
    {
        public bool logEnabled { get; set; } = true;

        public void Log(LogType logType, object message)
        {
            if (!logEnabled)
            {
                return;
            }
            string text = message == null ? "Null" : message.ToString();
            switch (logType)
            {
                case LogType.Error:
                case LogType.Assert:
                case LogType.Exception:
                    text = "Error: " + text;
                    break;
                case LogType.Warning:
                    text = "Warning: " + text;
                    break;
            }
            Debug.HostLog(text);
        }
    }

    public static class Debug
    {
        private static readonly Logger defaultLogger = new Logger();

        public static ILogger logger => defaultLogger;

        public static void Log(object message) => defaultLogger.Log(LogType.Log, message);
        public static void LogError(object message) => defaultLogger.Log(LogType.Error, message);
        public static void LogWarning(object message) => defaultLogger.Log(LogType.Warning, message);
        public static void LogException(Exception exception) => defaultLogger.Log(LogType.Exception, exception);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));

        // Reset logging to its start state (tests / PlayerLoop.Reset).
        internal static void ResetLogger()
        {
            defaultLogger.logEnabled = true;
        }

        // What the host (the device) shows the person, e.g. an opened URL or a scheduled notification:
        // printed to the console whether or not the scripts turned their own logging off.
        internal static void HostLog(string text)
        {
            DevConsole.AppendLog(text);
        }
    }
}
