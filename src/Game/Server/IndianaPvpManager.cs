/*
 * Runs the client side of a timed PvP match. Server sync and start-stage messages record the
 * current stage and its start time. A repeating timer built in OnDataLoaded calls HandleTimer on
 * each completion, which adds health to living players according to how long they have been alive,
 * tracks the local player's spawn invisibility and refreshes the countdown on the score HUD and
 * the battle stats table. Init must run before OnDataLoaded, which reads the resolved singletons,
 * and Dispose relies on the timer that OnDataLoaded creates. Subclasses react through the
 * SyncInstanceReceived and StageChanged hooks and can replace HandleTimer.
 */
using System;
using Content;
using SolleTo.Infrastructure;
using SolleTo.Sounds;
using SolleTo.Utils;
using EvriNex;
using EvriNex.Infrastructure;
using EvriNex.Models;
using EvriNex.Player;
using CraftyMultiplayerEngine;
using CraftyNetworkEngine;
using CraftyNetworkEngine.Combat;
using DG.Tweening;
using Game.Gui;
using RemoteData.Socket;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Game.Server
{
	/// <summary>
	/// One row of the health regeneration table: time is the highest alive time, as GetAliveTime
	/// measures it, at which the row still applies, and regenPerSecond is the health added per
	/// timer tick while it does.
	/// </summary>
	public class RegenStage
	{
		public int regenPerSecond;
		public int stageNumber;
		public int time;

		public RegenStage()
		{
		}

		public RegenStage(int stageNumber, int time, int regenPerSecond)
		{
			this.stageNumber = stageNumber;
			this.time = time;
			this.regenPerSecond = regenPerSecond;
		}
	}
	public class IndianaPvpManager : Singleton
	{
        /// <summary>
        /// Stage codes compared with the stage carried by server messages.
        /// </summary>
        private const int StageIdle = 0;
        private const int StageBattle = 1;
        private const int StageNoPlayers = 4;

        protected TimeManager timeManager;
        protected MyPlayerManager myPlayerManager_;

        private CombatInteractionOnline combatInteraction_;
        private NguiManager nguiManager_;
        private VersionReport versionReport_;
        private PlayerModelsHolder playersHolder_;
        private IPVPOnline pvpOnline_;
        private BattleStatsTableManager battleStatsTableManager_;
        
        /// <summary>
        /// RegenerateHp checks the rows in order, so they must be sorted by ascending time.
        /// </summary>
        private RegenStage[] regenStage_;
        
        private SolleTo.Utils.UnityTimer timer_;
        private DG.Tweening.Tweener tweener_;
        
        protected int currentStage;
        protected int idleStageDuration;
        protected double startTime;
        protected double stageTime;
        protected UILabel playerStageLabel;

        private ScoreCounterHud scoreCounterHud_;

        /// <summary>
        /// Last countdown value computed by SetRemainingTime; IsBattleStage reports it without
        /// recomputing.
        /// </summary>
        private int _secondsLeft;
        protected int instanceDuration_;
        /// <summary>
        /// Becomes true through combat interaction or when the invisibility window ends; while it
        /// is false, the invisible countdown label can show.
        /// </summary>
        private bool isPlayerVisible_;
        private string lastNotificationText;
        private Vector3 lastNotificationColor;
        
        public Vector3 KillCamPosition { get; private set; }
		public Vector3 KillCamRotation { get; private set; }

		public IndianaPvpManager()
		{
		}

        public override void Init()
        {
            SingletonManager.Get<NguiManager>(out nguiManager_);
            SingletonManager.Get(out timeManager);
            SingletonManager.Get(out myPlayerManager_);
            SingletonManager.Get(out pvpOnline_);
            SingletonManager.Get(out playersHolder_);
            SingletonManager.Get(out battleStatsTableManager_);
            SingletonManager.Get(out versionReport_);

            // TryGet may leave combatInteraction_ null, so both uses of it are null-checked.
            SingletonManager.TryGet(out combatInteraction_);
            
            // Both handlers overwrite currentStage and stageTime, which drive SetRemainingTime and
            // the stage logic of subclasses.
            pvpOnline_.SyncInstance += HandlePvpOnlineSyncInstance;
            pvpOnline_.StartStageReceived += HandleStartStage;
        }

        public override void OnDataLoaded()
        {
            playerStageLabel = nguiManager_.UiRoot.BottomCenterLabel;
            playerStageLabel.color = Color.green;
            playerStageLabel.bottomAnchor.relative = 2f;
            playerStageLabel.topAnchor.relative = 2f;

            // Scales the bottom label towards a uniform 1.5 over 0.5 and back, where -1 means
            // endless yoyo loops; Dispose kills this tween.
            tweener_ = DOTween.To(() => playerStageLabel.transform.localScale, s => playerStageLabel.transform.localScale = s, Vector3.one * 1.5f, 0.5f)
                .SetEase(Ease.InOutQuad)
                .SetLoops(-1, LoopType.Yoyo);

            regenStage_ = new[]
            {
                new RegenStage(1, MultiplayerContentMap.PvpSettings.RegenTime1, MultiplayerContentMap.PvpSettings.RegenPerSecond1),
                new RegenStage(2, MultiplayerContentMap.PvpSettings.RegenTime2, MultiplayerContentMap.PvpSettings.RegenPerSecond2),
                new RegenStage(3, MultiplayerContentMap.PvpSettings.RegenTime3, MultiplayerContentMap.PvpSettings.RegenPerSecond3)
            };

            // Each completion of this repeating timer runs HandleTimer, so the regen values are
            // applied once per completion.
            timer_ = new UnityTimer(1f, true, false);
            timer_.repeat = true;
            timer_.Completeted += HandleTimer;

            if (combatInteraction_ != null)
            {
                combatInteraction_.PlayerInteracted += SetPlayerVisible;
            }
        }

        public override void Dispose()
        {
            ClearHud();

            timer_.Stop();
            timer_ = null;

            if (combatInteraction_ != null)
            {
                combatInteraction_.PlayerInteracted -= SetPlayerVisible;
            }

            DG.Tweening.TweenExtensions.Kill(tweener_);
        }
        
        public bool IsBattleStage(out int timeLeft)
        {
        	// timeLeft is zero outside battle; during battle it holds the value from the latest
        	// tick, not a fresh calculation.
        	timeLeft = 0;

            if (currentStage != StageBattle)
                return false;

            timeLeft = _secondsLeft;

            return true;
        }

        private void SetPlayerVisible()
        {
            isPlayerVisible_ = true;
        }
        
        public void SetPlayerInvisible()
        {
	        isPlayerVisible_ = false;
        }

        public virtual void SetInstanceData(CommonIslandsEntries island)
        {
            instanceDuration_ = island.ttl;
            idleStageDuration = island.idle_timeout;

            // The killcam vectors are read from ';'-separated strings in the island entry.
            KillCamPosition = Vector3Utils.SafeParse(island.killcam_position, ';');
            KillCamRotation = Vector3Utils.SafeParse(island.killcam_rotation, ';');
        }

        public static int GetRandomIslandId(int[] supportedModes)
        {
            var list = new System.Collections.Generic.List<CommonIslandsEntries>();

            foreach (var island in ContentMap.CommonIslands.Values)
            {
                // The break stops an island from being added twice when supportedModes repeats its
                // mode.
                for (var i = 0; i < supportedModes.Length; i++)
                {
                    if (island.mode_id == supportedModes[i])
                    {
                        list.Add(island);
                        break;
                    }
                }
            }

            // Random.Range with int bounds excludes the upper bound, so every listed island can be
            // picked; with no matching island the list is empty and the indexing throws.
            var index = Random.Range(0, list.Count);
            return list[index].id;
        }

        public override void OnLogicLoaded()
        {
            GuiModuleHolder.TryGet(out scoreCounterHud_);
        }

        protected virtual void HandleTimer()
        {
            // The local player is skipped here and handled below, so it gets regen exactly once
            // per tick.
            foreach (var model in playersHolder_.models.Values)
            {
                if (model.IsMyPlayer == false && model.IsDead == false)
                {
                    RegenerateHp(model);
                }
            }

            if (myPlayerManager_.model.IsDead == false)
            {
                RegenerateHp(myPlayerManager_.model);

                int secondsAlive = GetAliveTime(myPlayerManager_.model);

                // Once past the window, for example 11 seconds alive with an InvisibleTime of 10,
                // the player becomes visible even without combat.
                if (secondsAlive > MultiplayerContentMap.PvpSettings.InvisibleTime)
                {
                    isPlayerVisible_ = true;
                }

                UpdateInvisibleHud(secondsAlive);
            }
            else
            {
                // A dead local player gets an empty HUD, and the SetRemainingTime call that
                // follows then rewrites the countdown.
                ClearHud();
            }

            // The match countdown uses the whole instance duration with ticking on, whatever
            // currentStage is.
            SetRemainingTime(instanceDuration_, true, true);
        }

        protected void SetRemainingTime(int stageDuration, bool tickTimer = false, bool notif = true)
        {
            // A stageTime of zero means no sync or start-stage message has arrived yet, so the HUD
            // is left untouched.
            if (stageTime == 0d)
                return;

            // The deadline is the stage start truncated to int plus the duration; for example,
            // stageTime 1000 and stageDuration 300 give 1300.
            _secondsLeft = TimeUtils.GetSecondsLeft(timeManager.CurrentTimestamp, (int) stageTime + stageDuration);

            // With tickTimer on, 1 to 30 seconds left counts as critical and 1 to 9 as ending; for
            // example, 20 seconds is critical only, and the sound plays on each critical tick.
            var critical = tickTimer && _secondsLeft <= 30 && _secondsLeft > 0;
            var isEnding = tickTimer && _secondsLeft < 10 && _secondsLeft > 0;

            if (critical)
            {
                SoundProvider.PlaySingleSound2D(65);
            }

            TimeUtils.ToTimerCounter(_secondsLeft);

            SetScoreTime(TimeUtils.ToNormalView(_secondsLeft), critical, isEnding, notif, _secondsLeft);
        }

        protected void SetScoreTime(string time, bool critical = false, bool isEnding = false, bool notif = true, int intTime = -1)
        {
            // The score HUD is optional, but the battle stats table always receives the time.
            if (scoreCounterHud_ != null)
            {
                scoreCounterHud_.SetTimer(time, critical, isEnding, notif, intTime);
            }

            battleStatsTableManager_.SetTimerFinalBattleWindow(time, critical);
        }

        public void SetNotificationText(string text, bool remeber = true)
        {
	        SetNotificationText(text, Vector3.zero, remeber);
        }

        public void SetNotificationText(string text, Vector3 color, bool remeber = true)
        {
            // RestoreNotification reapplies the remembered text and colour, and it passes false so
            // that restoring does not overwrite them.
            if (remeber)
            {
                lastNotificationColor = color;
                lastNotificationText = text;
            }
            if (scoreCounterHud_ != null)
            {
                scoreCounterHud_.SetNotification(text, color);
            }
        }

        public void RestoreNotification()
        {
	        SetNotificationText(lastNotificationText, lastNotificationColor, false);
        }

        protected void ClearHud()
        {
            // Does nothing before OnDataLoaded sets the label; the empty notification is
            // remembered, so a later RestoreNotification shows nothing.
            if (playerStageLabel != null)
            {
                SetNotificationText(string.Empty);
                playerStageLabel.text = string.Empty;
                SetScoreTime(string.Empty);
            }
        }

        private int GetAliveTime(PlayerStatsModel model)
        {
            return timeManager.CurrentTimestamp - model.SpawnTime;
        }

        private void HandlePvpOnlineSyncInstance(RemoteMessageEventArgs obj)
        {
            // The cast assumes the event carries a SyncInstanceMessage.
            var data = (SyncInstanceMessage) obj.remoteMessage;
            startTime = data.startTime;
            stageTime = data.stageTime;
            currentStage = data.stage;

            versionReport_.SetInstanceId(data.instanceId);

			// The hook runs after the stage fields are updated, so overrides see the synced
			// values.
			SyncInstanceReceived();
		}

		protected virtual void SyncInstanceReceived()
		{
		}

        private void HandleStartStage(RemoteMessageEventArgs obj)
        {
            var data = (StartStageMessage) obj.remoteMessage;
            currentStage = data.stage;
            stageTime = data.started;

            // Known stages only log the time left; StageChanged runs for every stage code.
            if (currentStage == StageIdle)
            {
                var timeLeft = TimeUtils.GetSecondsLeft(timeManager.CurrentTimestamp, (int) stageTime + idleStageDuration);
                Log.Warning("HandleStartStage IDLE {0}", timeLeft);
            }
            else if (currentStage == StageBattle)
            {
                var timeLeft = TimeUtils.GetSecondsLeft(timeManager.CurrentTimestamp, (int) stageTime + instanceDuration_);
                Log.Warning("HandleStartStage BATTLE {0}", timeLeft);
            }
            else if (currentStage == StageNoPlayers)
            {
                var timeLeft = TimeUtils.GetSecondsLeft(timeManager.CurrentTimestamp, (int) stageTime + instanceDuration_);
                Log.Warning("HandleStartStage NO_PLAYERS {0}", timeLeft);
            }

            StageChanged();
        }

        protected virtual void StageChanged()
        {
        }

        private RegenStage RegenerateHp(PlayerStatsModel model)
        {
            int secondsAlive = GetAliveTime(model);

            // The first row whose time is at least the alive time wins; for example, with times
            // 10, 30 and 60, a player alive 25 seconds gets the second row's regen.
            for (int i = 0; i < regenStage_.Length; i++)
            {
                var stage = regenStage_[i];
                if (secondsAlive <= stage.time)
                {
                    model.HealthCurrent += stage.regenPerSecond;
                    return stage;
                }
            }

            // Past the last row, no health is added and an empty stage is returned; HandleTimer
            // ignores the return value.
            return new RegenStage();
        }

        private void UpdateInvisibleHud(int secondsAlive)
        {
            if (playerStageLabel != null)
            {
                int left = MultiplayerContentMap.PvpSettings.InvisibleTime - secondsAlive;
                // The label shows only while the player is not visible, after spawn and before the
                // window ends; for example, an InvisibleTime of 10 and 3 seconds alive show the
                // label with 07.
                if (!isPlayerVisible_ && secondsAlive > 0 && left > 0)
                {
                    playerStageLabel.text = string.Format("{0} {1:00}", Localisations.Get("UI_Invisible"), left);
                }
                else
                {
                    playerStageLabel.text = string.Empty;
                }
            }
        }
    }
}
