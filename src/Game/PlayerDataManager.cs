/*
 * Holds the player's crystals, prompts, energy and tutorial flag in ObscuredInt values, fills them
 * from a save record or from content defaults, and produces the record to save. Energy regenerates
 * through a repeating 1-second timer started by SetSaveData. Each tick compares TimeManager's
 * current timestamp with the last energy change and grants whole refills. Every method that spends
 * or adds a resource raises its event and then saves through PlayerDataSaver. Init must run before
 * SetSaveData, which reads timeManager_.
 */
using System;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using EvriNex.Managers;
using Content;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

namespace Game {
    public class PlayerDataManager : BaseDataManager
    {
        public event Action OnEnergyChanged;
        public event Action OnEnergyTimerUpdated;
        public event Action OnPromptsUpdated;

        public ObscuredInt CrystalsCurrent { get; private set; }
        public ObscuredInt PromptsCurrent { get; private set; }
        public ObscuredInt EnergyCurrent { get; private set; }
        public ObscuredInt EnergyMax { get; private set; }
        public ObscuredInt TimeTillNewEnergy { get; private set; }
        /// <summary>
        /// Point from which regeneration is counted; set when energy first drops from full and
        /// again whenever refills are granted.
        /// </summary>
        ObscuredInt energyLastChangeTimestamp;
        ObscuredInt energyRefillTime;
        public override int Crystals => CrystalsCurrent;
        public bool IsMaxEnergy => EnergyCurrent == EnergyMax;
        public bool IsTutorialCompleted { get; set; }
        public ObscuredInt LastPaymentTime { get; set; }

        private TimeManager timeManager_;
        private UnityTimer timer_;
        
        /// <summary>
        /// Ensures TimeManager receives the start time only once, even if Init runs again.
        /// </summary>
        private bool timeSetted_;
        
        public override void Init() {
            UDID = ObscuredPrefs.DeviceId;
            base.Init();
            SingletonManager.Get(out timeManager_);
            SetStartTime();
        }

        private  void SetStartTime() {
            if (timeSetted_ == false) {
                timeSetted_ = true;
                timeManager_.SetStartTime(TimeUtils.DateTimeToUnixTimestamp(DateTime.Now));
            }
        }

        public override void OnDataLoaded() {
            EnergyMax        = ContentMap.ProjectSettings.energyMax;
            energyRefillTime = ContentMap.ProjectSettings.energyRefillTime;
        }

        public void SetSaveData(MainSaveData mainSaveData, int saveFileVersion) {
            // A record whose energyMax is 0 is treated as no save, so the player starts with full
            // energy and content defaults.
            if (mainSaveData == null || mainSaveData.energyMax == 0) {
                PromptsCurrent = ContentMap.ProjectSettings.startingPromptsCount;
                CrystalsCurrent = ContentMap.ProjectSettings.startingCrystalsCount; 
                EnergyMax = ContentMap.ProjectSettings.energyMax;
                EnergyCurrent = EnergyMax;
                energyLastChangeTimestamp = timeManager_.CurrentTimestamp;
                IsTutorialCompleted = false;
            }
            else {
                UserId = mainSaveData.userId;
                EnergyMax = mainSaveData.energyMax;
                PromptsCurrent = mainSaveData.promptsCurrent;
                CrystalsCurrent = mainSaveData.crystalsCurrent;

                IsTutorialCompleted = mainSaveData.isTutorialCompleted;

                EnergyCurrent = mainSaveData.energyCurrent;
                energyLastChangeTimestamp = mainSaveData.energyTimeStamp;
                LastPaymentTime = mainSaveData.lastPayTime;

                // Version upgrades: version 0 resets prompts to the starting count, and any
                // version below 2 marks the tutorial as completed.
                if (saveFileVersion == 0) {
                    PromptsCurrent = ContentMap.ProjectSettings.startingPromptsCount;
                }
                if (saveFileVersion < 2) {
                    IsTutorialCompleted = true;
                }
            }

            // The timer is started only here, so energy does not regenerate until save data has
            // been applied.
            StartTimer();
        }

        public MainSaveData GetSaveData() {
            MainSaveData mainSaveData = new MainSaveData();
            mainSaveData.userId = UserId;
            mainSaveData.promptsCurrent = PromptsCurrent;
            mainSaveData.crystalsCurrent = CrystalsCurrent;
            mainSaveData.energyCurrent = EnergyCurrent;
            mainSaveData.energyTimeStamp = energyLastChangeTimestamp;
            mainSaveData.energyMax = EnergyMax;
            mainSaveData.isTutorialCompleted = IsTutorialCompleted;
            mainSaveData.lastPayTime = LastPaymentTime;

            return mainSaveData;
        }

        public bool TryUseEnergy() {
            if (EnergyCurrent < 1) {
                return false;
            }

            // The regeneration clock starts only when energy leaves full; below full the old
            // timestamp is kept, so partial progress is not lost.
            if (EnergyCurrent == EnergyMax) {
                energyLastChangeTimestamp = timeManager_.CurrentTimestamp;
            }
            EnergyCurrent -= 1;
            OnEnergyChanged?.Invoke();
            SaveData();
            return true;
        }

        public bool TryUsePrompt() {
            if (PromptsCurrent < 1) {
                return false;
            }
            PromptsCurrent -= 1;
            OnPromptsUpdated?.Invoke();
            SaveData();
            return true;
        }

        public void AddEnergy(int count = 1) {
            EnergyCurrent += count;
            // Clamped at the maximum: with max 5 and current 4, AddEnergy(3) leaves 5.
            if (EnergyCurrent > EnergyMax) {
                EnergyCurrent = EnergyMax;
            }
            OnEnergyChanged?.Invoke();
            SaveData();
        }

        public void AddPrompts() {
            int count = ContentMap.ProjectSettings.promptsCountInPack;
            PromptsCurrent += count;
            OnPromptsUpdated?.Invoke();
            SaveData();
        }

        private void SaveData() {
            SingletonManager.Get<PlayerDataSaver>(out var saver);
            saver.SaveData();
        }

        private void StartTimer() {
            // The old timer and its handler are removed first, so calling SetSaveData again does
            // not produce a second tick per second.
            if (timer_ != null) {
                timer_.Completeted -= HandleTimer;
                timer_.Stop();
                timer_ = null;
            }
            timer_ = new UnityTimer(1f, false, true);
            timer_.repeat = true;
            timer_.Completeted += HandleTimer;
            timer_.Start();
        }

        private void HandleTimer() {
            if (EnergyCurrent < EnergyMax) {
                // Example: refill time 300, last change 1000, now 1650 gives an elapsed 650, a
                // TimeTillNewEnergy of -350 and a count of 2. The timestamp moves to now, so the
                // extra 50 seconds are dropped.
                int energyTime =  timeManager_.CurrentTimestamp - energyLastChangeTimestamp;
                // A negative stored timestamp shows 0 remaining and grants no energy.
                if (energyLastChangeTimestamp < 0) {
                    TimeTillNewEnergy = 0;
                    return;
                }
                TimeTillNewEnergy =  energyRefillTime - energyTime;
                int count = energyTime / energyRefillTime;
                if (count > 0) {
                    energyLastChangeTimestamp = timeManager_.CurrentTimestamp;
                    AddEnergy(count);
                }
            }
            else {
                TimeTillNewEnergy = 0;
            }
            OnEnergyTimerUpdated?.Invoke();
        }

        public void SetUserId(int userId) {
            UserId = userId;
            SaveData();
        }

        public bool IsRegisteredToday() {
            if (RegistrationTimestamp == 0) {
                return false;
            }
            // True only within 86400 seconds of registration; a zero registration timestamp means
            // none recorded.
            return timeManager_.CurrentTimestamp - RegistrationTimestamp < 24 * 60 * 60;
        }

        public bool IsRegisteredYesterday() {
            if (RegistrationTimestamp == 0) {
                return false;
            }
            // Both bounds are strict, so exactly 86400 or 172800 seconds after registration counts
            // as neither today nor yesterday.
            return timeManager_.CurrentTimestamp - RegistrationTimestamp > 24 * 60 * 60 && timeManager_.CurrentTimestamp - RegistrationTimestamp < 2 * 24 * 60 * 60;
        }
    }
}
