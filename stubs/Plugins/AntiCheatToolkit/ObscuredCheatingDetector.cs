// Stands in for CodeStage Anti-Cheat Toolkit's ObscuredCheatingDetector
// (CodeStage.AntiCheat.Detectors): it keeps the callback and never fires by itself.
using System;

namespace CodeStage.AntiCheat.Detectors
{
    public class ObscuredCheatingDetector
    {
        private static Action detected;

        public static void StartDetection(Action callback)
        {
            detected = callback;
        }
    }
}
