/*
 * Builds every level from content and drives the level flow. It selects a level in ShowLevelWindow
 * or GoNextLevel, starts one through TryStartLevel, which charges energy except for the tutorial,
 * reports to analytics and loads the Level game state, and handles completion and quitting.
 * Completion scores stars, grants rewards, picks the next level and saves. Lock state and
 * aggregate counters are rebuilt from the levels' statuses on lobby start and after each
 * non-tutorial completion. currentLevel and currentLevelStatus are shared state that most methods
 * assume are set. Only levels with progress are written to the save.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using SolleTo.Infrastructure;
using Content;
using DG.Tweening;
using Game.Gui;
using SolleTo.Sounds;
using Game.GameStates;
using Game.Tutorial;

namespace Game {
    public class LevelsManager : PermanentSingleton
    {
        public event Action OpenLevelWindow;
        public event Action OpenBuyHealthWindow;
    
        /// <summary>
        /// Keyed by level Id; OnDataLoaded uses Add, so a duplicate Id in content throws.
        /// </summary>
        public Dictionary<int, Level> levels = new Dictionary<int, Level>();

        public Level currentLevel;
        /// <summary>
        /// Per-run state, recreated in OnLevelStarted; the timer in LevelProgressController writes
        /// levelTime into it.
        /// </summary>
        public LevelStatus currentLevelStatus;
        public int LevelsStarsCollected { get; private set; }
        public int LevelsCompleted { get; private set; }
        public int LevelsStarted { get; private set; }
        /// <summary>
        /// Lowest GroupSortingId among incomplete non-tutorial levels; it stays float.MaxValue when
        /// all are complete, so nothing is locked.
        /// </summary>
        public float UnlockedGroupSortingId { get; private set; }

        public Level nextLevel;

        private PlayerDataSaver playerDataSaver_;
        private PlayerDataManager playerDataManager_;
        private SlotManagerIndiana _slotManager;
        private PistatConductor _pistatConductor;
        /// <summary>
        /// Not taken from SingletonManager; it is set only by InitTutorial or LateInitTutorial and
        /// stays null until then.
        /// </summary>
        private Game.Tutorial.TutorialManager _playerControlTutorial;
        private EvriNex.HudStateSwitcher _hudStateSwitcher;
       
        public override void Init() {
            SingletonManager.Get(out playerDataManager_);
            SingletonManager.Get(out playerDataSaver_);
            SingletonManager.Get(out _slotManager);
            SingletonManager.Get(out _pistatConductor);
            SingletonManager.Get(out _hudStateSwitcher);
        }

        public override void OnDataLoaded() {
            foreach (var locationsEntries in ContentMap.Locations.Values) {
                Level level = new Level(locationsEntries);
                levels.Add(level.Id, level);
            }
        }

        public void OnLobbyStarted() {
            _playerControlTutorial?.Terminate();
            nextLevel           = null;
            CheckNewAreaUnlocks();
        }

        /// <summary>
        /// Two passes are needed because the lock threshold must be known before any level is
        /// marked. Example: groups 1, 1, 2, 3 with one group-1 level incomplete give a threshold of
        /// 1, so groups 2 and 3 are locked and both group-1 levels stay open.
        /// </summary>
        private void CheckNewAreaUnlocks() {
            UnlockedGroupSortingId = float.MaxValue;
            LevelsStarsCollected = 0;
            LevelsCompleted      = 0;
            LevelsStarted        = 0;
            foreach (var level in levels.Values) {
                if (!level.Status.isCompleted && level.Id != ContentMap.GameConstants.TUTORIAL_LEVEL_ID) {
                    UnlockedGroupSortingId = Math.Min(UnlockedGroupSortingId, level.GroupSortingId);
                }
            }

            foreach (var level in levels.Values) {
                level.IsLocked = level.GroupSortingId > UnlockedGroupSortingId;
                // These counters are zeroed at the start of this method and rebuilt from every
                // level's status on each call.
                LevelsStarsCollected += level.Status.stars;
                if (level.Status.isCompleted) LevelsCompleted += 1;
                if (level.Status.triesCount > 0 && level.Id != ContentMap.GameConstants.TUTORIAL_LEVEL_ID) LevelsStarted += 1;
            }
        }

        internal void Clear() {
            currentLevel       = null;
            currentLevelStatus = null;
        }

        public void OnLevelStarted() {
            nextLevel = null;

            currentLevel.OnLevelStarted();
            // Reads currentLevel.Status for analytics only after currentLevel.OnLevelStarted has
            // run, so the flags reflect that call.
            currentLevelStatus = new LevelStatus(currentLevel.Id);
            
            playerDataSaver_.SaveData();
            
            _pistatConductor.SendLevelStart(currentLevel.Id, currentLevel.MapFileShort, currentLevel.Status.IsFirstTry, currentLevel.Status.GotStars);

            _hudStateSwitcher.Switch(currentLevel.Id != ContentMap.GameConstants.TUTORIAL_LEVEL_ID ? EvriNex.HudState.Game : EvriNex.HudState.GameTutorial);
        }

        public void ShowLevelWindow(int levelId) {
            // TryGetValue overwrites currentLevel even when the level is locked, or with null when
            // the Id is unknown. An unknown Id still opens the window. Admins bypass the lock.
            if (levels.TryGetValue(levelId, out currentLevel) && currentLevel.IsLocked && DataStorage.isAdmin == false) {
                MessageBroadcaster.ReportInfo(Localisations.Get("UI_Level_Locked"), 0);
                return;
            }
            OpenLevelWindow?.Invoke();
        }

        /// <summary>
        /// Returns true only the first time a chest is opened; later calls or an Id not in this
        /// level return false and grant nothing.
        /// </summary>
        public bool OpenChest(int id, string pos) {
            if (currentLevel.Chests.TryGetValue(id, out var chest)) {
                if (chest.isTaken) {
                    return false;
                }
                chest.isTaken = true;
                _slotManager.AddBonuses(chest.rewards, false);
                return true;
            }
           
            return false;
        }

        internal void InitTutorial() {
            if (currentLevel != null) {
                _playerControlTutorial = Game.Tutorial.TutorialManager.Init(currentLevel.Id);
            }
        }

        public void LateInitTutorial() {
            if (currentLevel != null) {
                _playerControlTutorial = Game.Tutorial.TutorialManager.LateInit(currentLevel.Id);
            }
        }

        /// <summary>
        /// Same once-only rule as OpenChest; a taken secret chest also adds a star in
        /// CalculateCompletion.
        /// </summary>
        public bool OpenSecretChest(string pos) {
            if (currentLevel.SecretChest.isTaken) {
                return false;
            }
            currentLevel.SecretChest.isTaken = true;
            _slotManager.AddBonuses(currentLevel.SecretChest.rewards, false);
            return true;
        }

        public void StartLevelInitial() {
            TryStartLevel();
        }

        public void RestartLevel() {
            TryStartLevel();
        }

        public void RestartLevelIncomplete() {
            TryStartLevel(true);
        }

        /// <summary>
        /// The tutorial costs no energy. Without energy, TryUseEnergy raises OpenBuyHealthWindow
        /// and the start stops before any analytics. With sendFailed, the abandoned run is reported
        /// with 0 stars before the new load.
        /// </summary>
        private void TryStartLevel(bool sendFailed = false) {
            if (currentLevel.Id != ContentMap.GameConstants.TUTORIAL_LEVEL_ID) {
                if (!TryUseEnergy()) { return; }
            }

            if (sendFailed) {
                _pistatConductor.SendLevelComplete(currentLevel.Id, currentLevel.MapFileShort, currentLevel.Status.IsFirstTry, 0, currentLevelStatus.levelTime, currentLevel.SecretChest.isTaken);
            }

            _pistatConductor.SendLevelLoading(currentLevel.Id, currentLevel.MapFileShort, currentLevel.Status.IsFirstTry);

            GameStatesManager.LoadGameStateAsync(GameStateType.Level);
        }

        private bool TryUseEnergy() {
            if (playerDataManager_.TryUseEnergy()) {
                return true;
            } else {
                OpenBuyHealthWindow?.Invoke();
                return false;
            }
        }

        /// <summary>
        /// Does nothing unless CompleteLevel has chosen a next level; SetNextLevel never picks the
        /// tutorial, so energy is always charged here.
        /// </summary>
        public void GoNextLevel() {
            if (nextLevel == null) return;

            if (!TryUseEnergy()) { return; }

            currentLevel = nextLevel;
            
            _pistatConductor.SendLevelLoading(currentLevel.Id, currentLevel.MapFileShort, currentLevel.Status.IsFirstTry);

            GameStatesManager.LoadGameStateAsync(GameStateType.Level);
        }

        /// <summary>
        /// Chooses the unlocked, incomplete, non-tutorial level other than the current one with the
        /// lowest LevelSortingId. For example, candidates 5, 3 and 7 give 3. No candidate leaves
        /// nextLevel null. Lock state is refreshed first so areas unlocked by this completion
        /// count.
        /// </summary>
        private void SetNextLevel() {
            nextLevel = null;
            if (currentLevel.Id == ContentMap.GameConstants.TUTORIAL_LEVEL_ID) {
                return;
            }
            CheckNewAreaUnlocks();
            foreach (var level in levels.Values) {
                if (level.IsLocked == false && level.Status.isCompleted == false && level.Id != currentLevel.Id && level.Id != ContentMap.GameConstants.TUTORIAL_LEVEL_ID) {
                    if (nextLevel == null || nextLevel.LevelSortingId > level.LevelSortingId) {
                        nextLevel = level;
                    }
                }
            }
        }

        /// <summary>
        /// Leaving the tutorial early still marks it completed and saves. Every early quit is
        /// reported as a completion with 0 stars.
        /// </summary>
        public void QuitLevelIncomplete() {
            if (currentLevel.Id == ContentMap.GameConstants.TUTORIAL_LEVEL_ID) {
                playerDataManager_.IsTutorialCompleted = true;
                playerDataSaver_.SaveData();
            }
            _pistatConductor.SendLevelComplete(currentLevel.Id, currentLevel.MapFileShort, currentLevel.Status.IsFirstTry, 0, currentLevelStatus.levelTime, currentLevel.SecretChest.isTaken);
            GameStatesManager.LoadGameStateAsync(GameStateType.Lobby);
        }

        public void QuitLevel() {
            GameStatesManager.LoadGameStateAsync(GameStateType.Lobby);
        }

        /// <summary>
        /// Rewards are granted only on the first completion, checked before
        /// currentLevel.CompleteLevel runs. Stars must be calculated before that call, because it
        /// receives the status. SetNextLevel runs afterwards and the save follows. Non-tutorial
        /// completions refund one energy point.
        /// </summary>
        public void CompleteLevel() {
            if (currentLevel.Status.isCompleted == false) {
                _slotManager.AddBonuses(currentLevel.rewardBonuses, true);
            }

            if (currentLevel.Id == ContentMap.GameConstants.TUTORIAL_LEVEL_ID) {
                playerDataManager_.IsTutorialCompleted = true;
            } else {
                playerDataManager_.AddEnergy();
            }
            
            CalculateCompletion();
            currentLevel.CompleteLevel(currentLevelStatus);
            SetNextLevel();
            playerDataSaver_.SaveData();

            
            _pistatConductor.SendLevelComplete(currentLevel.Id, currentLevel.MapFileShort, currentLevel.Status.IsFirstTry, currentLevelStatus.stars, currentLevelStatus.levelTime, currentLevel.SecretChest.isTaken);
        }

        public void ResetTutorialProgress() {
            playerDataManager_.IsTutorialCompleted = false;
            playerDataSaver_.SaveData();
        }

        /// <summary>
        /// The tutorial always scores 3 and marks its secret chest as taken. Otherwise: 1 star for
        /// finishing, 1 if Star2Time is 0 or not exceeded, 1 for the secret chest. Example:
        /// Star2Time 60, time 45, chest not taken gives 2.
        /// </summary>
        private void CalculateCompletion() {
            if (this.currentLevel.Id == ContentMap.GameConstants.TUTORIAL_LEVEL_ID) {
                currentLevel.SecretChest.isTaken = true;
                currentLevelStatus.stars = 3;
                return;
            }
            
            currentLevelStatus.stars = 1;

            if (currentLevel.Star2Time == 0 || currentLevelStatus.levelTime <= currentLevel.Star2Time) {
                currentLevelStatus.stars += 1;
            }

            if (currentLevel.SecretChest.isTaken) {
                currentLevelStatus.stars += 1;
            }
        }


        /// <summary>
        /// Save entries whose Id no longer exists in content are ignored.
        /// </summary>
        public void SetSaveData(LevelSaveData[] levelsSaveData, int saveFileVersion) {
            foreach (var levelData in levelsSaveData) {
                if (levels.TryGetValue(levelData.id, out var level)) {
                    level.SetSaveData(levelData, saveFileVersion);
                }
            }
        }

        public LevelSaveData[] GetSaveData() {
            List<LevelSaveData> levelsSaveData = new List<LevelSaveData>();

            foreach (var level in levels.Values) {
                // Levels never tried and never completed are left out of the save.
                if (level.Status.isCompleted || level.Status.triesCount > 0) {
                    levelsSaveData.Add(level.GetSaveData());
                }
            }

            return levelsSaveData.ToArray();
        }
    }


}
