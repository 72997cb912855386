/*
 * Measures state load time: each time the Init phase completes it stores the frame count and real
 * time, and on LogicLoaded it logs the differences.
 */
using System;
using SolleTo.Infrastructure;
using UnityEngine;
using SingletonPhase = SolleTo.Infrastructure.SingletonManagerCore.SingletonPhase;

namespace Game.Utils
{
    /// <summary>
    /// Logs how long each game state took from its Init phase to LogicLoaded, in frames and
    /// seconds.
    /// </summary>
    public class PerfomanceTestsUtility : PermanentSingleton
    {
        private float startTime_;
        private int startFrame_;

        public PerfomanceTestsUtility()
        {
            // Subscribed at construction rather than in Init, so the handler is active as soon as
            // the object exists.
            SingletonManager.PhaseCompleted += HandlePhaseCompleted;
        }

        public override void Dispose()
        {
            SingletonManager.PhaseCompleted -= HandlePhaseCompleted;
        }

        private void HandlePhaseCompleted(SingletonPhase phase)
        {
            if (phase == SingletonPhase.Init)
            {
                startTime_ = Time.realtimeSinceStartup;
                startFrame_ = Time.frameCount;
            }
            else if (phase == SingletonPhase.LogicLoaded)
            {
                // A state that took 12 frames and 0.346 s logs as 12 frames and 0.35 s; if no Init
                // phase has been seen yet, both start values are zero.
                Log.Info("[PerfomanceTestsUtility] state loaded in {0} frames, {1:0.00} s", Time.frameCount - startFrame_, Time.realtimeSinceStartup - startTime_);
            }
        }
    }
}
