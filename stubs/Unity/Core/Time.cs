// Stands in for UnityEngine.Time: real time, advanced by PlayerLoop once a frame.
namespace UnityEngine
{
    public static class Time
    {
        internal static float timeValue;
        internal static float deltaTimeValue;
        internal static float unscaledTimeValue;
        internal static float unscaledDeltaTimeValue;
        internal static int frameCountValue;
        internal static float timeScaleValue = 1f;

        public static float time
        {
            get { return timeValue; }
        }

        public static float deltaTime
        {
            get { return deltaTimeValue; }
        }

        public static int frameCount
        {
            get { return frameCountValue; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)PlayerLoop.clock.Elapsed.TotalSeconds; }
        }

        public static float timeScale
        {
            get { return timeScaleValue; }
            // Any value is stored here, unlike Unity, which refuses a time scale below 0 or above
            // 100 with an error.
            set { timeScaleValue = value; }
        }
    }
}
