/*
 * Counts secondsLeft_ down from Duration by one on each tick of a repeating UnityTimer and writes
 * the count to the lobby HUD. Start always begins from the full count and drops any running timer
 * first.
 */
using System;
using SolleTo.Utils;
using EvriNex;
using Game.Gui;

namespace Game.GameStates
{
    /// <summary>
    /// Counts down on the lobby HUD after a death in a match; at zero the player is sent back into
    /// the fight (Completed).
    /// </summary>
    public class ForceRespawnTimer : IDisposable
    {
        private const int Duration = 10;

        public event Action Completed;

        private UnityTimer timer_;
        private int secondsLeft_;

        public void Start()
        {
            Stop();
            secondsLeft_ = Duration;
            // The full count appears immediately, before the first tick.
            Show();
            timer_ = new UnityTimer(1, false, true);
            timer_.repeat = true;
            timer_.Completeted += Tick;
            timer_.Start();
        }

        public void Stop()
        {
            if (timer_ == null)
            {
                return;
            }
            timer_.Completeted -= Tick;
            timer_.Dispose();
            timer_ = null;
        }

        public void Dispose()
        {
            Stop();
        }

        private void Tick()
        {
            secondsLeft_--;
            // Example: starting from 10, the ninth tick shows 1. The tenth tick reaches 0, stops
            // the timer and then raises Completed, so 0 is never shown and a handler may call
            // Start again.
            if (secondsLeft_ > 0)
            {
                Show();
                return;
            }
            Stop();
            Completed?.Invoke();
        }

        /// <summary>
        /// Does nothing when no LobbyHud module is registered.
        /// </summary>
        private void Show()
        {
            LobbyHud lobbyHud;
            if (GuiModuleHolder.TryGet(out lobbyHud))
            {
                lobbyHud.SetTime(secondsLeft_);
            }
        }
    }
}
