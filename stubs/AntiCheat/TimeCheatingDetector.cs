// Stand-in for Anti-Cheat Toolkit's CodeStage.AntiCheat.Detectors.TimeCheatingDetector (in the shape
// the scripts call): there is no time server to ask, so every check answers NotCheating on the next frame.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.Detectors
{
    public class TimeCheatingDetector
    {
        public enum DetectState
        {
            Undefined,
            TimeCheatingDetect,
            NotCheating,
            ErrorDetect
        }

        private static readonly TimeCheatingDetector instance = new TimeCheatingDetector();

        public static TimeCheatingDetector Instance => instance;

        public void CheckCheating(Action<DetectState> callback, bool forceCheck)
        {
            if (callback == null)
            {
                return;
            }
            PlayerLoop.Post(() => callback(DetectState.NotCheating));
        }
    }
}
