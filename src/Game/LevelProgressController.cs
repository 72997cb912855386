/*
 * Times the current level in 0.1-second ticks, writes the elapsed whole seconds into the level's
 * status and triggers a death by timeout once the level's LoseTime is passed. It also handles
 * deaths raised by the player model. Both kinds of death open the death screen, stop digging, play
 * a sound and report to analytics. The tick timer pauses while any window is open and resumes when
 * none is. Init must run before OnLevelStarted, because the timer is created there.
 */
using System;
using SolleTo.Utils;
using Game.Gui;
using SolleTo.Sounds;
using SolleTo.Infrastructure;
using EvriNex.Gui;
using EvriNex.Player;

namespace Game {
    public class LevelProgressController : Singleton {
        public event Action TimerUpdated;

        private UnityTimer timer_;
        private float      currentTime_;
        private int        prevTime_;

        private LevelsManager _levelsManager;
        private MyPlayerManager _myPlayerManager;
        private WindowsManager _windowsManager;
        private PistatConductor _pistatConductor;
        private EvriNex.InputObserver _inputObserver;

        public override void Init() {
            SingletonManager.Get(out _levelsManager);
            SingletonManager.Get(out _myPlayerManager);
            SingletonManager.Get(out _windowsManager);
            SingletonManager.Get(out _pistatConductor);
            SingletonManager.Get(out _inputObserver);

            _windowsManager.WindowsCountChanged += OnOpenWindowsChanged;

            // Fires every 0.1 seconds; HandleTimer adds exactly 0.1 per tick, so elapsed time is
            // counted in ticks that actually ran, and paused time is never counted.
            timer_           =  new UnityTimer(0.1f, false, false);
            timer_.repeat    =  true;
            timer_.Completeted += HandleTimer;
            
            _myPlayerManager.model.Died += OnDeath;
        }

        /// <summary>
        /// Matches the parameterless signature of the model's Died event; a death reported by the
        /// model is never flagged as a timeout.
        /// </summary>
        private void OnDeath() { OnDeath(false); }
        private void OnDeath(bool byTime) {
            if (_levelsManager == null || _levelsManager.currentLevel == null)
                return;
            
            var window = EvriNex.GuiModuleHolder.Get<DeathScreenWindow>();
            window.diedByTime = byTime;
            window.ToggleWindow();

            _inputObserver.VoxelInteraction.StopDigging();

            SoundProvider.PlaySingleSound2D(36);
            
            _pistatConductor.SendDeath(_levelsManager.currentLevel.Id, _levelsManager.currentLevel.MapFileShort, byTime ? 1 : 0);
        }

        public void OnLevelStarted() {
            // Resets the count, then stops before starting so a timer still running from a
            // previous level restarts cleanly from zero.
            currentTime_ = 0;
            StopTimer();
            StartTimer();
        }

        private void StartTimer() {
            timer_.Start();
            TimerUpdated?.Invoke();
        }

        private void StopTimer() {
            timer_.Stop();
            TimerUpdated?.Invoke();
        }

        private void HandleTimer() {
            if (_levelsManager.currentLevelStatus == null || _levelsManager.currentLevel == null)
                return;
            currentTime_            += 0.1f;
            // The old whole-second value is kept so TimerUpdated fires only when the truncated
            // seconds change: going from 0.9 to 1.0 gives 1 against 0 and fires, while 1.0 to 1.1
            // stays 1 and does not.
            prevTime_               =  _levelsManager.currentLevelStatus.levelTime;
            _levelsManager.currentLevelStatus.levelTime = (int)currentTime_;
            // Strictly greater: with LoseTime 60 the timeout happens at the first tick where the
            // truncated time reaches 61.
            if (_levelsManager.currentLevelStatus.levelTime > _levelsManager.currentLevel.LoseTime) {
                OnDeath(true);
            }

            if (TimerUpdated != null && prevTime_ != _levelsManager.currentLevelStatus.levelTime) {
                TimerUpdated();
            }
        }

        private void OnOpenWindowsChanged() {
            if (_windowsManager.AnyWindowIsOpen)
                StopTimer();
            else
                StartTimer();
        }

        /// <summary>
        /// Detaches the two event handlers attached in Init.
        /// </summary>
        public override void Dispose() {
            _windowsManager.WindowsCountChanged -= OnOpenWindowsChanged;
            _myPlayerManager.model.Died -= OnDeath;
        }
    }
}
