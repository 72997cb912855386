/*
 * Keeps the local set of player models in step with server match messages. Init resolves its
 * collaborators and subscribes to the online service, and each handler casts the incoming payload
 * to its concrete message type before writing health, armor, side, score, position or reward data
 * into the models held by holder_. Side changes go through SetPlaymateSide, which derives team and
 * hider flags relative to the local player's side and, in hide-and-seek, a side-based visibility
 * flag. Spawn or member updates for a person not in the holder request a full instance resync, and
 * SyncInstance rebuilds the online set. OnLogicLoaded must run after Init, since it uses the
 * resolved local player manager.
 */
using System;
using System.Linq;
using SolleTo.Utils;
using EvriNex.Models;
using EvriNex.Player;
using EvriNex;
using CraftyMultiplayerEngine;
using CraftyNetworkEngine.BattleStats;
using CraftyVoxelEngine;
using RemoteData.Socket;
using UnityEngine;
using TeamDataMessage = RemoteData.Socket.TeamDataMessage;

namespace CraftyNetworkEngine {
    /// <summary>
    /// Lifecycle is Init, then OnLogicLoaded, then Dispose; the handlers below assume the
    /// collaborators resolved in Init are present.
    /// </summary>
    public class NetworkPlayersManager : Singleton {
        /// <summary>
        /// Raised while processing the local player's entry in a hide-and-seek stage message whose
        /// stage is the seek stage.
        /// </summary>
        public event Action HideStageStarted;
        public event Action StatsUpdated;
        /// <summary>
        /// Carries the raw team data together with the local player's side at the moment of the
        /// call.
        /// </summary>
        public event Action<TeamDataMessage[], int> StatsRecieved;
        /// <summary>
        /// Starts with an empty handler and is invoked with a null check anyway.
        /// </summary>
        public event Action OnPlayerHealthIncreased = () => { };

        // Fields
        private IPVPOnline pvpOnline_;
        private PlayerModelsHolder holder_;
        private MyPlayerManager myPlayerManager_;
        private NetworkShopManager networkShopManager_;
        private PlayerModelsHolder playersHolder_;
        private IStatisticsDataManager statisticsDataManager_;

        public override void Init() {
            SingletonManager.Get(out pvpOnline_);
            SingletonManager.Get(out holder_);
            SingletonManager.Get(out myPlayerManager_);
            SingletonManager.Get(out statisticsDataManager_);
            SingletonManager.Get(out networkShopManager_);
            SingletonManager.Get(out playersHolder_);

            pvpOnline_.HitResponseReceivedLowPriority +=
                OnHitResponseReceived;
            pvpOnline_.HitReceivedLowPriority += OnHitReceived;
            pvpOnline_.ProjectileHitResponseReceivedLowPriority +=
                OnProjectileHitResponseReceivedLowPriority;
            pvpOnline_.ProjectileHitReceivedLowPriority +=
                OnProjectileHitReceivedLowPriority;
            pvpOnline_.DeathReceived += OnDeathReceived;
            pvpOnline_.DeathResponseReceived += OnDeathResponseReceived;
            pvpOnline_.SyncInstance += HandleSyncInstance;
            pvpOnline_.PlayerIn += HandlePlayerIn;
            pvpOnline_.PlayerExit += HandlePlayerExit;
            pvpOnline_.PlayerSpawn += HandlePlayerSpawn;
            pvpOnline_.InstanceResultsRecieved += HandleInstanceResultsRecieved;
            pvpOnline_.InstanceStopped += HandleInstanceStopped;
            pvpOnline_.SkinChangeReceived += HandleSkinChangeRecieved;
            pvpOnline_.PlayerSideChangeReceived += HandlePlayerSideChangeRecieved;
            // HiderChanged is static, which is why Dispose removes this handler explicitly.
            PlayerStatsModel.HiderChanged += OnHiderChanged;
            pvpOnline_.StartStageReceived += HandleStartStageRecieved;
        }

        public override void OnLogicLoaded() {
            // A change of the local side alters which remote players count as teammates, so every
            // remote model is recomputed.
            myPlayerManager_.model.SideChanged += UpdateOtherPlayersSides;
            // Registers the local model in the holder so lookups by persId in the handlers also
            // find the local player.
            holder_.AddRemoteModel(myPlayerManager_.model);
        }

        public override void Dispose() {
            myPlayerManager_.model.SideChanged -= UpdateOtherPlayersSides;
            PlayerStatsModel.HiderChanged -= OnHiderChanged;
        }

        // Callbacks

        private void HandleInstanceStopped(RemoteMessageEventArgs obj) {
            MultiPlayerDataStorage.currentlyOnline = false;
            // Only capture-points mode refreshes stats listeners when the instance stops.
            if (MultiPlayerDataStorage.gameMode == (int) GameModeTypes.CAPTURE_POINTS) {
                StatsUpdated?.Invoke();
            }
        }

        private void HandleInstanceResultsRecieved(RemoteMessageEventArgs obj) {
            var results = (InstanceTopMessage) obj.remoteMessage;
            // Every model is cleared first, so anyone missing from the result lists keeps place
            // int.MaxValue, zero points and no rewards.
            foreach (var model in holder_.models.Values) {
                model.place = int.MaxValue;
                model.points = 0;
                model.reward = 0;
                model.reward_exp = 0;
                model.reward_bonus_items = null;
                // The last-hider flag comes from the server's result here, not from the local
                // count kept by OnHiderChanged.
                model.isLastHider = model.persId == results.lastHider;
            }

            // A flat top list wins; per-team lists are only read when it is absent.
            if (results.top != null) {
                SetTopStats(results.top);
            } else if (results.teamTop != null) {
                foreach (var teamTop in results.teamTop) {
                    SetTopStats(teamTop.top);
                }
            }

            if (results.teamData != null) {
                UpdateTeams(results.teamData);
            }

            foreach (var reward in results.topRewards) {
                if (holder_.models.TryGetValue(reward.persId, out var model)) {
                    model.reward = 0;
                    // Convert.ToInt32 throws OverflowException when the value is outside the int
                    // range.
                    model.reward_exp = Convert.ToInt32(reward.exp);
                    model.reward_bonus_items = reward.bonusItems;
                } else {
                    Log.Error("Unbale to find pers {0} in {1}", reward.persId, ArrayUtils.ArrayToString(holder_.models.Keys));
                }
            }

            // Holder listeners are notified before StatsUpdated subscribers, and combat statistics
            // are closed last.
            holder_.ReportStatsChanged();
            StatsUpdated?.Invoke();
            statisticsDataManager_.CombatEnded();
        }

        /// <summary>
        /// Recounts hiders into DataStorage.hidersCount and flags a hider as last only when exactly
        /// one remains; with three hiders the count is 3 and none is flagged, after two leave the
        /// count is 1 and the remaining one is flagged.
        /// </summary>
        private void OnHiderChanged() {
            DataStorage.hidersCount = 0;
            PlayerStatsModel lastHider = null;

            foreach (var model in holder_.models.Values) {
                model.isLastHider = false;
                if (!model.IsHider) continue;

                DataStorage.hidersCount++;
                if (DataStorage.hidersCount == 1) {
                    // Remembers the first hider found, which is the right one only if the final
                    // count stays at 1.
                    lastHider = model;
                }
            }

            if (lastHider != null && DataStorage.hidersCount == 1) {
                lastHider.isLastHider = true;
            }
        }

        private void HandleSkinChangeRecieved(RemoteMessageEventArgs args) {
            var msg = (ChangeSkinMessage) args.remoteMessage;
            // Unknown persons are ignored here, unlike spawn and member updates, which request a
            // resync.
            if (holder_.models.TryGetValue(msg.persId, out var model)) {
                model.SkinId = msg.skinId;
            }
        }

        private void HandlePlayerSideChangeRecieved(RemoteMessageEventArgs args) {
            var msg = (ChangePlayersSideMessage) args.remoteMessage;
            UpdateStagePlayers(msg.stagePlayers);
        }

        private void HandleStartStageRecieved(RemoteMessageEventArgs args) {
            var msg = (StartStageMessage) args.remoteMessage;
            // Stage 0 in hide-and-seek clears the recorded voxel diffs before players are moved.
            if (MultiPlayerDataStorage.gameMode == (int) GameModeTypes.HIDE_N_SEEK && msg.stage == 0) {
                VoxelEngine voxelEngine;
                SingletonManager.Get(out voxelEngine);
                voxelEngine.voxelActions.ResetVoxelDiffs();
            }
            UpdateStagePlayers(msg.stagePlayers, msg.stage);
        }

        /// <summary>
        /// Side-change messages pass no stage, so stage stays -1 and the phase flags below can only
        /// be true for stage messages.
        /// </summary>
        private void UpdateStagePlayers(StagePlayerMessage[] stagePlayers, int stage = -1) {
            if (stagePlayers == null) return;

            foreach (var stagePlayer in stagePlayers) {
                // The hide-phase health reset applies only to entries on side 0, while the
                // seek-stage flag applies to every entry.
                var isHidePhase = MultiPlayerDataStorage.gameMode == (int) GameModeTypes.HIDE_N_SEEK &&
                                  stage == PVPStageConstants.PVP_STAGE_HIDE && stagePlayer.side == 0;
                var isTransitionPhase = MultiPlayerDataStorage.gameMode == (int) GameModeTypes.HIDE_N_SEEK &&
                                        stage == PVPStageConstants.PVP_STAGE_SEEK;

                // Remote entries update the stored model; the local entry goes through the local
                // player manager instead.
                if (myPlayerManager_.model.persId != stagePlayer.persId) {
                    // Remote persons missing from the holder are skipped without a resync.
                    if (holder_.models.TryGetValue(stagePlayer.persId, out var model)) {
                        if (isHidePhase && !model.IsDead) {
                            model.ResetPlayerHealth();
                            model.visibility.ByGameLogic = true;
                        }

                        // Points are zeroed for every listed player on each stage or side change.
                        model.points = 0;
                        SetPlaymateSide(model, stagePlayer.side);

                        // Without a position or rotation only side and points change, and the
                        // server-position visibility flag is left as it was.
                        if (stagePlayer.position == null || stagePlayer.rotation == null) continue;
                        model.SetPosition(stagePlayer.position.ToVector3(), stagePlayer.rotation.ToVector3(), false);

                        if (!model.IsMyPlayer) {
                            // After a teleport the server-position visibility flag is cleared for
                            // remote models.
                            model.visibility.ByServerPosition = false;
                        }
                    }
                } else {
                    if (isHidePhase && !myPlayerManager_.model.IsDead) {
                        myPlayerManager_.model.ResetPlayerHealth();
                    }
                    if (isTransitionPhase) {
                        HideStageStarted?.Invoke();
                    }

                    myPlayerManager_.model.points = 0;
                    // The local model is given only side and hider state, with no teammate flag,
                    // since team is judged relative to it.
                    myPlayerManager_.model.SetSide(stagePlayer.side, IsHider(stagePlayer.side));
                    if (stagePlayer.position == null || stagePlayer.rotation == null) continue;
                    // The player is unhidden before being moved to the server's position.
                    myPlayerManager_.UnhidePlayer();
                    myPlayerManager_.ResetPlayerPosition(stagePlayer.position.ToVector3(), stagePlayer.rotation.ToVector3());
                }
            }

            // Reported once after all entries, including for an empty array; a null array returns
            // before this.
            holder_.ReportStatsChanged();
        }

        private void UpdateOtherPlayersSides() {
            foreach (var model in holder_.models.Values) {
                if (myPlayerManager_.model.persId == model.persId) continue;
                // Reuses each model's current side, so only the team and visibility flags derived
                // from the local side change.
                SetPlaymateSide(model, model.Side);
            }
        }

        private void SetPlaymateSide(PlayerStatsModel model, int side) {
            // Team and hider flags are derived here, then visibility is updated from the stored
            // side.
            model.SetSide(side, IsHider(side), GetPlaymateTeam(side));
            UpdatePlaymateSideVisibility(model);
        }

        private void UpdatePlaymateSideVisibility(PlayerStatsModel model) {
            // Outside hide-and-seek, and for the local player, the side visibility flag is left
            // untouched.
            if (MultiPlayerDataStorage.gameMode != (int) GameModeTypes.HIDE_N_SEEK ||
                model.persId == myPlayerManager_.model.persId) return;

            // Evaluates to false only when the local side is non-zero and the other side is 0:
            // local 1 and other 0 gives hidden, local 0 and other 1 gives visible, and local 1 and
            // other 1 gives visible.
            var visibility = myPlayerManager_.model.Side == 0 &&
                             model.Side != 0 ||
                             !(myPlayerManager_.model.Side != 0 &&
                             model.Side == 0);
            model.visibility.ByPlayerSide = visibility;
        }

        private void SetTopStats(TopMessage[] tops) {
            foreach (var top in tops) {
                // Unknown persons are logged but do not trigger a resync here.
                if (holder_.models.TryGetValue(top.persId, out var model)) {
                    model.KillFragsCount = top.kills;
                    model.ScoresCurrent = Convert.ToInt32(top.scores);
                    model.AssistsCurrent = top.assists;
                    model.place = top.pos;
                    model.points = top.points;
                } else {
                    Log.Error("Unbale to find pers {0} in {1}", top.persId, ArrayUtils.ArrayToString(holder_.models.Keys));
                }
            }
        }

        private void HandlePlayerSpawn(RemoteMessageEventArgs obj) {
            var msg = (PlayerSpawnMessage) obj.remoteMessage;
            // A spawn for a person absent from the holder means local state is stale, so the whole
            // instance is resynced.
            if (holder_.models.TryGetValue(msg.persId, out var model)) {
                if (model.IsMyPlayer) {
                    Log.Info("[NetworkPlayersManager:HandlePlayerSpawn] My player spawn position: {0}", msg.position.ToVector3());
                }
                UpdateRemoteModel(model, msg.health, msg.maxHealth, msg.armor, msg.maxArmor, msg.started, msg.position.ToVector3(), msg.rotation.ToVector3());
            } else {
                Log.Error("Resync instance by spawned member not in holder");
                pvpOnline_.ResyncInstance();
            }
        }

        private void HandlePlayerIn(RemoteMessageEventArgs obj) {
            var msg = (PlayerInMessage) obj.remoteMessage;
            // Does nothing if the person is already known.
            AddRemoteModel(msg.player);
        }

        private void HandlePlayerExit(RemoteMessageEventArgs obj) {
            var msg = (PlayerExitMessage) obj.remoteMessage;
            holder_.RemoveRemoteModel(msg.persId);
            // Recounting after removal lets the last-hider flag move to the only remaining hider.
            OnHiderChanged();
        }

        private void HandleSyncInstance(RemoteMessageEventArgs obj) {
            var message = (SyncInstanceMessage) obj.remoteMessage;

            // Every remote model is marked offline first; those absent from the message stay
            // offline rather than being removed.
            foreach (var model in holder_.models.Values) {
                if (model.IsMyPlayer) continue;
                model.online = false;
            }

            foreach (var actorData in message.players) {
                if (!holder_.models.TryGetValue(actorData.persId, out var model)) {
                    // New players are created with side-derived flags; known ones are refreshed
                    // from the same data.
                    model = AddRemoteModel(actorData);
                } else {
                    UpdateRemoteModel(model, actorData);
                }

                // Level and wear level are applied for both new and existing models.
                PlayerExpLevelUtility.SetLevel(model, actorData.level);
                PlayerExpLevelUtility.SetWearLevel(model, actorData.wearLevel, -1);
                model.online = true;
            }

            // Member stats, team data, holder online state and the hider count are refreshed in
            // that order after the player loop.
            UpdateMembers(message.members);
            if (message.teamData != null) {
                UpdateTeams(message.teamData);
            }
            holder_.UpdateOnlineState();
            OnHiderChanged();
            // Flags the local model so a spawn is reported after the resync.
            myPlayerManager_.model.reportSpawnPending = true;
        }

        private void UpdateRemoteModel(PlayerStatsModel model, int health, int maxHealth, int armor, int maxArmor, double started, Vector3 position, Vector3 rotation) {
            UpdateRemoteModel(model, health, maxHealth, armor, maxArmor, started);
            model.SetPosition(position, rotation, false);
        }

        private void UpdateRemoteModel(PlayerStatsModel model, int health, int maxHealth, int armor, int maxArmor, double started) {
            model.HealthMax = maxHealth;
            model.HealthCurrent = health;
            model.MaxArmor = maxArmor;
            model.ArmorCurrent = armor;
            // The cast truncates the start time, so 12.9 becomes 12.
            model.SetSpawnTime((int) started);
        }

        private void UpdateRemoteModel(PlayerStatsModel model, PlayerMessage actorData) {
            UpdateRemoteModel(model, actorData.health, actorData.maxHealth, actorData.armor, actorData.maxArmor, actorData.started);
            model.SkinId = actorData.skinId;
            SetPlaymateSide(model, actorData.side);
            PlayerExpLevelUtility.SetLevel(model, actorData.level);
            PlayerExpLevelUtility.SetWearLevel(model, actorData.wearLevel, -1);
        }

        /// <summary>
        /// Returns the existing model unchanged when the person is already in the holder, so
        /// repeated joins do not reset its state.
        /// </summary>
        private PlayerStatsModel AddRemoteModel(PlayerMessage actorData) {
            if (!holder_.models.TryGetValue(actorData.persId, out var model)) {
                model = holder_.AddRemoteModel(actorData.persId, actorData.name, actorData.skinId, actorData.level, actorData.health, (int) actorData.started, actorData.side, GetPlaymateTeam(actorData.side), IsHider(actorData.side), actorData.hideVoxelId, actorData.wearLevel, actorData.armor, actorData.maxArmor, actorData.maxHealth);
                // New models start with the server-position visibility flag cleared, then get
                // their side-based visibility.
                model.visibility.ByServerPosition = false;
                UpdatePlaymateSideVisibility(model);
            }
            
            return model;
        }

        private void OnHitReceived(RemoteMessageEventArgs args) {
            var message = (HitMessage) args.remoteMessage;
            // An empty actor skips the health update, but member and team updates below still
            // apply.
            if (string.IsNullOrEmpty(message.actor)) {
                Log.Error("[NetworkPlayersManager:OnHitReceived] message.actor = null, wtf???");
            } else if (holder_.models.TryGetValue(message.actor, out var model)) {
                // The hitting actor is forced visible by game logic; if it still is not visible,
                // its visibility state and death flag are logged.
                model.visibility.ByGameLogic = true;
                if (!model.visibility.Visible) {
                    var toLog = "[NetworkPlayersManager:OnHitReceived] Hit from invisible actor!" + Environment.NewLine +
                                model.visibility + Environment.NewLine +
                                "isDead:" + model.IsDead;
                    Log.Error(toLog);
                }

                // Sets the attacker's health from the message's actor health value.
                model.HealthCurrent = message.actor_health;
            } else {
                Log.Error("[NetworkPlayersManager:OnHitReceived] message from unknown actor, wtf??? persId={0}", message.actor);
            }

            if (message.membersUpdate != null) {
                UpdateMembers(message.membersUpdate);
            }
            if (message.teamData != null) {
                UpdateTeams(message.teamData);
            }
        }

        private void OnHitResponseReceived(RemoteMessageEventArgs args) {
            var message = (HitResponseMessage) args.remoteMessage;
            // The local health is written only through HandlePlayerHealthChanging, which ignores
            // decreases.
            HandlePlayerHealthChanging(message.health);
            if (message.membersUpdate != null) {
                UpdateMembers(message.membersUpdate);
            }
            if (message.teamData != null) {
                UpdateTeams(message.teamData);
            }
        }

        private void HandlePlayerHealthChanging(int health) {
            // Without a registered SkillsController nothing changes.
            if (!SingletonManager.TryGet<SkillsController>(out var skills)) return;
            var vampireLevelMul = skills.GetSkillValueMul(SkillId.SKILL_VAMPIRE);
            // Only an increase counts, and only with a vampire multiplier above 1: health 80 to 95
            // with multiplier 1.2 raises the event and stores 95, while the same values with
            // multiplier 1.0 leave health at 80.
            if (health > myPlayerManager_.model.HealthCurrent && vampireLevelMul > 1f) {
                OnPlayerHealthIncreased?.Invoke();
                myPlayerManager_.model.HealthCurrent = health;
                
            }
        }

        /// <summary>
        /// Projectile hits only carry member and team refreshes; no health is applied here.
        /// </summary>
        private void OnProjectileHitReceivedLowPriority(RemoteMessageEventArgs args) {
            var message = (ProjectileHitMessage) args.remoteMessage;
            if (message.membersUpdate != null) {
                UpdateMembers(message.membersUpdate);
            }
            if (message.teamData != null) {
                UpdateTeams(message.teamData);
            }
        }

        private void OnProjectileHitResponseReceivedLowPriority(
            RemoteMessageEventArgs args) {
            var message = (ProjectileHitResponseMessage) args.remoteMessage;
            if (message.membersUpdate != null) {
                UpdateMembers(message.membersUpdate);
            }
            if (message.teamData != null) {
                UpdateTeams(message.teamData);
            }
        }

        private void OnDeathReceived(RemoteMessageEventArgs args) {
            // Death messages update member stats only; team data is not read.
            var message = (DeathMessage) args.remoteMessage;
            Log.Info("[NetworkPlayersManager::OnDeathReceived] Death received with pers id " + message.persId);
            if (message.membersUpdate != null) {
                UpdateMembers(message.membersUpdate);
            }
        }

        private void OnDeathResponseReceived(RemoteMessageEventArgs args) {
            Log.Info("[NetworkPlayersManager::OnDeathResponseReceived] Death response received");
            var message = (DeathResponse) args.remoteMessage;
            if (message.membersUpdate != null) {
                UpdateMembers(message.membersUpdate);
            }
            // Slot changes from a death response are handed to the shop manager.
            if (message.slotUpdate != null) {
                networkShopManager_.UpdateSlotsSocket(message.slotUpdate);
            }
        }

        // Shared methods
        public void UpdateMembers(MemberMessage[] members) {
            // Callers check for null before calling. Each unknown member requests its own resync,
            // so one array with several unknown persons requests several.
            foreach (var memberData in members) {
                if (holder_.models.TryGetValue(memberData.persId, out var model)) {
                    // Scores and exp are converted to int; teammate and hider flags are recomputed
                    // from the member's side against the current local side.
                    holder_.UpdateModel(memberData.persId, memberData.kills, Convert.ToInt32(memberData.scores), memberData.assists,
                        Convert.ToInt32(memberData.exp), memberData.side, memberData.points, GetPlaymateTeam(memberData.side), IsHider(memberData.side));
                    UpdatePlaymateSideVisibility(model);
                } else {
                    Log.Error("Resync instance by updated member not in holder");
                    pvpOnline_.ResyncInstance();
                }
            }
        }

        public void UpdateTeams(TeamDataMessage[] teamData) {
            // Listeners receive the team data with the local player's current side so they can
            // tell their own team apart.
            StatsRecieved?.Invoke(teamData, myPlayerManager_.model.Side);
        }

        /// <summary>
        /// Teammate status exists only in team deathmatch, sandbox, capture points and
        /// hide-and-seek; for example in team deathmatch side 1 against local side 1 gives true,
        /// and in any other mode the result is always false.
        /// </summary>
        private bool GetPlaymateTeam(int side) {
            return (MultiPlayerDataStorage.gameMode == (int) GameModeTypes.TEAM_DEATHMATCH ||
                    MultiPlayerDataStorage.gameMode == (int) GameModeTypes.SANDBOX ||
                    MultiPlayerDataStorage.gameMode == (int) GameModeTypes.CAPTURE_POINTS ||
                    MultiPlayerDataStorage.gameMode == (int) GameModeTypes.HIDE_N_SEEK) &&
                   side == myPlayerManager_.model.Side;
        }

        /// <summary>
        /// Static, so it reads the global game mode; outside hide-and-seek no side is a hider.
        /// </summary>
        public static bool IsHider(int side) {
            return MultiPlayerDataStorage.gameMode == (int) GameModeTypes.HIDE_N_SEEK && side == PVPSideConstants.SIDE_HIDE;
        }
    }
}
