/*
 * Tracks the player's experience and wear-experience levels from server messages and raises the
 * events behind the level-up, wear level-up, next-upgrade and app-rating prompts. Init looks up
 * singletons and subscribes to session, connection and shop events. OnReset removes those
 * subscriptions and clears three of the four public events. OnLogicLoaded and Dispose attach and
 * detach the battle-results button handlers. A sync response writes level, experience and rating
 * state into the player model, then asks the server for level-ups while accumulated experience is
 * pending, or else tries the rating prompt, which reads a flag set when the home button left the
 * battle results.
 */
using System;
using SolleTo.GameStates;
using System.Linq;
using Content;
using SolleTo.Infrastructure;
using EvriNex;
using EvriNex.Content;
using EvriNex.Logic;
using EvriNex.Managers;
using EvriNex.Models;
using EvriNex.Player;
using CraftyMultiplayerEngine;
using CraftyNetworkEngine;
using CraftyNetworkEngine.BattleStats;
using Extensions;
using Game.Gui;
using RemoteData.Lua;
using UnityEngine;

namespace Game.GameStates
{
    /// <summary>
    /// Subscriptions are added in Init and removed in OnReset, so the two lists must stay in step;
    /// otherwise a repeated Init would attach handlers twice.
    /// </summary>
    public class PlayerMoodLogic : PermanentSingleton
	{
        /// <summary>
        /// Raised only by TryRate, when the rating prompt should be shown.
        /// </summary>
        public event Action MoodForRate;
        /// <summary>
        /// Arguments are the resulting experience, old level, new level and a locally built
        /// level-up message; raised only from CheckForLevelUp.
        /// </summary>
        public event Action<int, int, int, LevelupMessage> MoodForLevelup;
        /// <summary>
        /// Arguments are the new wear experience, old wear level, new wear level and the server's
        /// message.
        /// </summary>
        public event Action<int, int, int, WearLevelupMessage> MoodForWearLevelup;

        /// <summary>
        /// Unlike the other three events, OnReset does not clear this one; the bool tells listeners
        /// whether the call follows a level-up.
        /// </summary>
        public event Action<bool> MoodForNextUpgrade;

        /// <summary>
        /// Rating record from the last sync; null means no record, which ReadyToRate treats as
        /// ready.
        /// </summary>
        public AppRatingMessage appRating;

        private BattleStatsTableManager battleStatsTableManager_;
        private EvriNex.Player.MyPlayerManager myPlayerManager_;
        private ISessionOnline sessionOnline_;
        private IConnectionOnline conectionOnline_;

        /// <summary>
        /// Assigned only in HandleHomeButtonClicked and read only by TryRate, so it keeps its value
        /// until the next home button press.
        /// </summary>
        private bool itWasAGoodBattle_;

        private TimeManager timeManager_;

        private StatisticsDataManager statisticsDataManager_;

	    private IShopOnline shopOnline_;

        public override bool AllowReinitialization
        {
            get { return true; }
        }

        public override void Init()
        {
            // TryGet may leave these services null, so every use in Init and OnReset is guarded;
            // the time and statistics managers are used in handlers without null checks.
            SingletonManager.TryGet(out battleStatsTableManager_);
            SingletonManager.TryGet(out myPlayerManager_);
            SingletonManager.TryGet(out sessionOnline_);
            SingletonManager.TryGet(out conectionOnline_);
            SingletonManager.Get(out timeManager_);
            SingletonManager.Get(out statisticsDataManager_);
            SingletonManager.TryGet(out shopOnline_);

            // Each message type gets two handlers: one updates experience state and the other
            // applies slot updates, and both run for the same message.
            if (sessionOnline_ != null)
            {
                sessionOnline_.WearLevelupRecieved += OnSyncWearExperienceResponseHandler;
                sessionOnline_.LevelupRecieved += OnSyncExperienceResponseHandler;
                sessionOnline_.WearLevelupRecieved += HandleWearLevelupRecieved;
                sessionOnline_.LevelupRecieved += HandleLevelupRecieved;
            }
            if (conectionOnline_ != null)
            {
                conectionOnline_.SyncPlayerResponseRecieved += HandleSyncPlayerResponseRecieved;
            }
            if (shopOnline_ != null)
            {
                shopOnline_.UpgradeArticulReceived += HandleArticulUpgradeReceived;
            }
        }

        public override void OnReset()
        {
            if (sessionOnline_ != null)
            {
                sessionOnline_.WearLevelupRecieved -= OnSyncWearExperienceResponseHandler;
                sessionOnline_.LevelupRecieved -= OnSyncExperienceResponseHandler;
                sessionOnline_.WearLevelupRecieved -= HandleWearLevelupRecieved;
                sessionOnline_.LevelupRecieved -= HandleLevelupRecieved;
            }
            if (conectionOnline_ != null)
            {
                conectionOnline_.SyncPlayerResponseRecieved -= HandleSyncPlayerResponseRecieved;
            }
            if (shopOnline_ != null)
            {
                shopOnline_.UpgradeArticulReceived -= HandleArticulUpgradeReceived;
            }

            MoodForRate = null;
            MoodForLevelup = null;
            MoodForWearLevelup = null;
        }

        void HandleSyncPlayerResponseRecieved(RemoteMessageEventArgs obj)
        {
            // Messages that are not syncs, and syncs without player data, are ignored.
            SyncMessage msg = obj.remoteMessage as SyncMessage;
            if (msg != null && msg.player != null)
            {
                if (msg.player.common != null)
                    timeManager_.SetStartTime((int)msg.player.common.serverTime);
                // The first expLevel entry is read without a length check, so the array must hold
                // at least one entry.
                var playerExpLevel = msg.player.expLevel[0];
                PlayerExpLevelUtility.SetLevel(myPlayerManager_.model, (int)playerExpLevel.level);
                myPlayerManager_.model.ExpCurrent = (int)playerExpLevel.exp;
                myPlayerManager_.model.ExpAcc = (int)playerExpLevel.expAcc;
                
                if (msg.player.WearExperienceInfo != null)
                    PlayerExpLevelUtility.SetWearLevel(myPlayerManager_.model, (int)msg.player.WearExperienceInfo.level, (int)msg.player.WearExperienceInfo.exp);
                // A rating record is kept only when exactly one arrives; otherwise the previous
                // value stays.
                if (msg.player.appRating != null && msg.player.appRating.Length == 1)
                {
                    appRating = msg.player.appRating[0];
                }
                // Pending wear experience asks the server for a wear level-up; the reply comes
                // back through WearLevelupRecieved.
                if (msg.player.WearExperienceInfo != null && msg.player.WearExperienceInfo.expAcc > 0)
                    sessionOnline_.SendWearLevelUp();
                // Rating is tried here only when no experience level-up is pending; otherwise the
                // reply handler calls TryRate if the level did not change.
                if (msg.player.ExperienceInfo != null && msg.player.ExperienceInfo.expAcc != 0)
                    sessionOnline_.SendLevelUp();
                else
                    TryRate();
            }
        }

        /// <summary>
        /// Sends a level-up request to the server and also predicts the result locally; zero does
        /// nothing and returns false.
        /// </summary>
        public bool CheckExpAcc(int expAcc)
        {
            if (expAcc != 0)
            {
                sessionOnline_.SendLevelUp();
                return CheckForLevelUp(expAcc);
            }
            return false;
        }

        private bool CheckForLevelUp(int expAcc)
        {
            if (expAcc == 0)
                return false;
            // The gain is added to the stored total first, so resultExp = ExpCurrent + ExpAcc;
            // e.g. ExpCurrent 900, ExpAcc 50, expAcc 100 gives ExpAcc 150 and resultExp 1050.
            myPlayerManager_.model.ExpAcc += expAcc;
            var curLevel = myPlayerManager_.model.level;
            var curExp = myPlayerManager_.model.ExpCurrent;
            var expAccumulated = myPlayerManager_.model.ExpAcc;
            var resultExp = curExp + expAccumulated;

            // maxLevel becomes the id of the first entry flagged max_level == 1; if no entry is
            // flagged it stays at the current level and the method returns false.
            int maxLevel = curLevel;
            // looking for maximum level
            foreach (var entry in MultiplayerContentMap.ExpLevels.Values)
            {
                if (entry.max_level == 1)
                {
                    maxLevel = entry.id;
                    break;
                }
            }
            if (maxLevel == curLevel)
                return false;
            // guessing current level
            ExpLevelsEntries levelData = null;
            ExpLevelsEntries levelDataNextLevel = null;
            // Finds the band where exp[i] <= resultExp < exp[i+1]; with levels 2 and 3 at 1000 and
            // 2000, resultExp 1050 stops at level 2, and with no match levelData ends at level
            // maxLevel-1. Ids 1 to maxLevel must all exist in the table.
            for (int i = 1; i < maxLevel; i++)
            {
                MultiplayerContentMap.ExpLevels.TryGetValue(i, out levelData);
                MultiplayerContentMap.ExpLevels.TryGetValue(i + 1, out levelDataNextLevel);
                if (resultExp >= levelData.exp && resultExp < levelDataNextLevel.exp)
                    break;
            }
            // Any level different from the model's current one is reported.
            if (levelData != null && levelData.id != curLevel)
            {
                // level up detected!
                if (MoodForLevelup != null)
                {
                    var bonusItems = new System.Collections.Generic.List<BonusItemMessage>();
                    // Every bonus item whose bonus_id matches the new level's bonus_id goes into
                    // the built message.
                    var diamLevelBonuses = EvriNex.Content.GameEngineContentMap.BonusItems.Values.Where(data => data.bonus_id == (int)levelData.bonus_id).ToList();
                    foreach (var bonus in diamLevelBonuses)
                        bonusItems.Add(new BonusItemMessage(bonus.type_id, bonus.field, bonus.value, bonus.value2));
                    // The model's level is not changed here; OnSyncExperienceResponseHandler sets
                    // it from the server reply.
                    MoodForLevelup(resultExp, curLevel, levelData.id, new LevelupMessage { expLevelUpdate = new LevelUpdateMessage { exp = resultExp, level = (int)levelData.id, expAcc = expAcc }, bonusItems = bonusItems.ToArray() });
                    return true;
                }
            }
            return false;
        }

        void HandleArticulUpgradeReceived(RemoteMessageEventArgs args)
        {
            sessionOnline_.SendWearLevelUp();
        }

        /// <summary>
        /// The old wear level is captured before SetWearLevel overwrites it.
        /// </summary>
        void OnSyncWearExperienceResponseHandler(RemoteMessageEventArgs args)
        {
            int oldWearLevel = myPlayerManager_.model.wearLevel;
            var msg = (WearLevelupMessage)args.remoteMessage;

            // A reply without an update gives next-upgrade listeners false and stops.
            if (msg.wearExpLevelUpdate == null)
            {
                SendMoodForNextUpgrade(false);
                return;
            }
            
            PlayerExpLevelUtility.SetWearLevel(myPlayerManager_.model, (int)msg.wearExpLevelUpdate.level, (int)msg.wearExpLevelUpdate.exp);

            var windowsHolder = SingletonManager.Get<PlayerWindowsHolderIndiana>();
            if (windowsHolder != null)
            {
                windowsHolder.UpdateWearExperienceWidget((int)msg.wearExpLevelUpdate.exp, (int)msg.wearExpLevelUpdate.level);
            }

            var newWeatherLevel = (int)msg.wearExpLevelUpdate.level;

            // A changed level with a subscriber fires the wear level-up event; an unchanged level
            // gives next-upgrade listeners false; a changed level with no subscriber raises
            // nothing.
            if (MoodForWearLevelup != null && oldWearLevel != newWeatherLevel)
            {
                MoodForWearLevelup((int)msg.wearExpLevelUpdate.exp, oldWearLevel, newWeatherLevel, msg);
            }
            else if (oldWearLevel == newWeatherLevel)
            {
                SendMoodForNextUpgrade(false);
            }
        }

        void OnSyncExperienceResponseHandler(RemoteMessageEventArgs args)
        {
            var msg = (LevelupMessage)args.remoteMessage;
            // The old level is read before the update; the model's level is changed below only
            // when MoodForLevelup has subscribers.
            var oldLevel = myPlayerManager_.model.level;
            var newLevel = (int)msg.expLevelUpdate.level;
            myPlayerManager_.model.ExpCurrent = (int)msg.expLevelUpdate.exp;
            // Server values overwrite the local ExpCurrent and ExpAcc, including what
            // CheckForLevelUp added.
            myPlayerManager_.model.ExpAcc = (int)msg.expLevelUpdate.expAcc;

            // change exp info on gui if possible
            var windowsHolder = SingletonManager.Get<PlayerWindowsHolderIndiana>();
            if (windowsHolder != null)
            {
                windowsHolder.UpdateExperienceWidget((int)msg.expLevelUpdate.exp, (int)msg.expLevelUpdate.level);
            }

            LobbyHud lobby;
            if (GuiModuleHolder.TryGet(out lobby))
            {
                GuiModuleHolder.Get<LobbyHud>().UpdatePlayerSkinInfo(myPlayerManager_.model.nickname, (int)msg.expLevelUpdate.level);
            }

            // The new level is written and reported to statistics only with a level-up listener;
            // otherwise, including an unchanged level, the rating prompt is tried.
            if (MoodForLevelup != null && (oldLevel != newLevel))
            {
               
                PlayerExpLevelUtility.SetLevel(myPlayerManager_.model, newLevel);

                StatisticsManager.TrySendEvent(StatisticsManager.UserStat.ReachLevel, false, newLevel);
            }
            else
            {
                TryRate();
            }
        }

        public void SendMoodForNextUpgrade(bool afterLevelUp)
        {
            MoodForNextUpgrade.SafeInvoke(afterLevelUp);
        }

        /// <summary>
        /// Button handlers are attached here rather than in Init and removed in Dispose, so these
        /// two must stay paired.
        /// </summary>
        public override void OnLogicLoaded()
        {
            if (battleStatsTableManager_ != null)
            {
                battleStatsTableManager_.HomeButtonClicked += HandleHomeButtonClicked;
                battleStatsTableManager_.NextButtonClicked += HandleNextButtonClicked;
                battleStatsTableManager_.ContinueButtonClicked += HandleContinueButtonClicked;
            }
        }

        public override void Dispose()
        {
            if (battleStatsTableManager_ != null)
            {
                battleStatsTableManager_.HomeButtonClicked -= HandleHomeButtonClicked;
                battleStatsTableManager_.NextButtonClicked -= HandleNextButtonClicked;
                battleStatsTableManager_.ContinueButtonClicked -= HandleContinueButtonClicked;
            }
        }

        /// <summary>
        /// No record means ready; with a record, both refusalForever and rewardTime must be 0 and
        /// the Unix timestamp must reach refusalTime + refusalCount * 86400, e.g. refusalTime 1000
        /// and refusalCount 2 give 173800.
        /// </summary>
        public bool ReadyToRate() {
            bool ready = false;
            if (appRating == null)
            {
                ready = true;
            }
            else
            {
                if (appRating != null &&
                    appRating.refusalForever == 0 &&
                    appRating.rewardTime == 0)
                {

                    var nextRatingTime = appRating.refusalTime + (appRating.refusalCount * 86400);
                    ready = ContentStandart.GetUnixTimeStamp() >= (nextRatingTime);
                }
            }
            return ready;
        }

        bool TryRate()
        {   
            // All three conditions are needed: a good battle, a listener and ReadyToRate.
            if (itWasAGoodBattle_ && MoodForRate != null && ReadyToRate())
            {
                MoodForRate();
                return true;
            }
            return false;
        }

        void HandleHomeButtonClicked()
        {
            Log.Info("[PlayerMoodLogic::HandleHomeButtonClicked]");

            // Set before GoToLobby, whose state switch resets the player's scores, and read later
            // when the lobby's sync response reaches TryRate.
            itWasAGoodBattle_ = myPlayerManager_.model.ScoresCurrent >= ContentMap.ProjectSettings.rateScoresNeed;
            // When online, GoToLobby only exits PvP and does not load the lobby state itself.
            GoToLobby();
            StatisticsManager.TrySendEvent(StatisticsManager.UserStat.PushButtonBattleover, true, "exit");
            MultiPlayerDataStorage.userSelectedMap = false;


            statisticsDataManager_.BackToLobbyClicked();
        }

        void HandleNextButtonClicked()
        {
            Log.Info("[PlayerMoodLogic::HandleNextButtonClicked]");
            statisticsDataManager_.NextBattleClicked();
            StatisticsManager.TrySendEvent(StatisticsManager.UserStat.FightEnter, true);
            MultiPlayerDataStorage.userSelectedMap = false;
            // Stored multiplayer data is cleaned before the map query; the callback closes the
            // results window and enters multiplayer with the stored modeId.
            MultiPlayerDataStorage.Clean();
            GuiModuleHolder.Get<LobbyHud>().QueryMapPvp(() =>
            {
                battleStatsTableManager_.DestroyFinalBattleWindow();
                LobbyStateController.GoToMultiplayer(MultiPlayerDataStorage.modeId);
                StatisticsManager.TrySendEvent(StatisticsManager.UserStat.PushButtonBattleover, true, "change");
            });
        }

        void HandlePvpExitSent()
        {
            Log.Info("[PlayerMoodLogic::HandlePvpExitSent]");
            // Marks the player offline before reusing the next-battle flow.
            MultiPlayerDataStorage.currentlyOnline = false;
            HandleNextButtonClicked();
        }

        void HandleContinueButtonClicked()
        {
            Log.Info("[PlayerMoodLogic::HandleContinueButtonClicked]");
            // Unlike the next button, this path does not call Clean, and it sets comeBack and
            // userSelectedMap to true before the map query.
            statisticsDataManager_.ContinueClicked();
            StatisticsManager.TrySendEvent(StatisticsManager.UserStat.FightEnter, true);
            MultiPlayerDataStorage.comeBack = true;
            MultiPlayerDataStorage.userSelectedMap = true;
            GuiModuleHolder.Get<LobbyHud>().QueryMapPvp(() =>
            {
                battleStatsTableManager_.DestroyFinalBattleWindow();
                LobbyStateController.GoToMultiplayer(MultiPlayerDataStorage.modeId);
                StatisticsManager.TrySendEvent(StatisticsManager.UserStat.PushButtonBattleover, true, "battle");
            });
        }

        void MoodForAds(Action returnAction)
        {
            // Runs the given action at once when it is not null.
            if (returnAction != null)
                returnAction();
        }


        void GoToLobby()
        {
            // Online sessions leave through ExitPvp and return early; offline play loads the lobby
            // state asynchronously.
            if (MultiPlayerDataStorage.currentlyOnline)
            {
                CraftyMultiplayerEngine.PvpExitLogic.ExitPvp();
                return;
            }
            GameStatesManager.LoadGameStateAsync(GameStateType.Lobby);
        }

        void HandleLevelupRecieved(RemoteMessageEventArgs args)
        {
            var levelupMessage = args.remoteMessage as LevelupMessage;
            if (levelupMessage != null)
            {
                UpdateSlotsLua(levelupMessage.slotUpdate);
            }
        }

        void HandleWearLevelupRecieved(RemoteMessageEventArgs args)
        {
            var levelupMessage = args.remoteMessage as WearLevelupMessage;
            if (levelupMessage != null)
            {
                UpdateSlotsLua(levelupMessage.slotUpdate);
            }
        }

        void UpdateSlotsLua(SlotUpdateMessage[] slotUpdate)
        {
            // A null slot list does nothing; entries are applied in array order.
            if (slotUpdate != null)
            {
                for (int i = 0; i < slotUpdate.Length; i++)
                {
                    var slot = slotUpdate[i];
                    SetSlot(slot.slotId, slot.artikulId, slot.count, slot.wear);

                }
            }
        }

        void SetSlot(string slotId, int articulId, int count, int wear)
        {
            SlotManager slotManager;
            // Without a SlotManager the update is logged and dropped; unknown slot names are
            // skipped silently.
            if (!SingletonManager.TryGet(out slotManager))
            {
                Log.Error("[PlayerMudeLogic::SetSlot] SlotManager not found in list singletons.wtf? Level up slot update not processed..");
                return;
            }
            SlotData slot;
            if (SlotLogic.GetSlotByName(slotManager.slots, slotId, out slot))
            {
                // articulId is cast to ushort, so values above 65535 wrap; the slot is then
                // refilled to full ammo.
                SlotLogic.SetSlot(slot, (ushort)articulId, count, wear, false);
                SlotLogic.SetSlotFullAmmo(slot);

                // Only the currently selected slot is reselected after it changes.
                if (slotManager.SelectedSlot != null && slotManager.SelectedSlot.name == slotId)
                {
                    slotManager.ReselectSlot();
                }
            }
        }


    }
}
