/*
 * Sets up a player-versus-player match as a chain of tasks on the default queue. OnDataLoaded
 * fetches the shared singleton managers, sets session-wide static values and queues LoadIsland.
 * LoadIsland reads the island entry selected in MultiPlayerDataStorage, starts map, skybox and
 * shape loading, connects the sockets and adds the remaining steps in order, ending with Done,
 * which enables the player and moves the loadout controller to its Loadout state. Subclasses fill
 * supportedModes, and may change preloadSceneDuration, before the base methods run. Dispose undoes
 * the StatsUpdated subscription and the static chat flag set during loading.
 */
using Content;
using SolleTo.Content;
using SolleTo.Infrastructure;
using SolleTo.Sounds;
using EvriNex.Gui;
using EvriNex.Infrastructure;
using EvriNex.ShapeEngine;
using EvriNex.Player;
using EvriNex.Managers;
using CraftyMultiplayerEngine;
using CraftyNetworkEngine;
using RemoteData.Chat;
using Game.Server;
using CraftyNetworkEngine.Chat;
using CraftyNetworkEngine.Sockets;
using CraftyVoxelEngine;

namespace Game.GameStates
{
	public abstract class PvpGameState : IndianaGameState
	{
		private QueueManager queueManager_;
		private GameEngineBindings gameEngineBindings_;
		private VoxelAccess voxelAccess_;
		private ChatManager chatManager_;
		private MyPlayerManager myPlayerManager_;
		private SlotManager _slotManager;
		private NetworkPlayersManager _networkPlayersManager;
		private LoadoutStateController loadoutStateController_;
		private CommonIslandsEntries island_;
		private VoxelEngine voxelEngine_;
		private IndianaPvpManager pvpManager_;
		/// <summary>
		/// Set by each subclass's OnDataLoaded before it calls the base method.
		/// </summary>
		protected int[] supportedModes;
		private PauseQueueTask pauseQueue_;
		private IndianaGameBindings indianaGameBindings_;
		/// <summary>
		/// Handed to the voxel-engine wait task in LoadIsland; the sandbox state raises it to 30 in
		/// Init, before LoadIsland reads it.
		/// </summary>
		protected float preloadSceneDuration = 10f;

		protected PvpGameState()
		{
		}

		public override void OnDataLoaded()
		{
			// Copies the PvP settings' health maximum into the engine-wide default health for
			// every mode built on this state.
			EvriNex.GameEngineDataStorage.defaultHealth = MultiplayerContentMap.PvpSettings.HealthMax;
			SingletonManager.Get<IndianaGameBindings>(out indianaGameBindings_);
			SingletonManager.Get<MyPlayerManager>(out myPlayerManager_);
			SingletonManager.Get<QueueManager>(out queueManager_);
			SingletonManager.Get<VoxelEngine>(out voxelEngine_);
			SingletonManager.Get<GameEngineBindings>(out gameEngineBindings_);
			SingletonManager.Get<VoxelAccess>(out voxelAccess_);
			SingletonManager.Get<IndianaPvpManager>(out pvpManager_);
			// Chat, slot and network-player managers are fetched with TryGet, so each may stay
			// null; InitChat and Dispose check their manager before use.
			SingletonManager.TryGet<ChatManager>(out chatManager_);
			SingletonManager.TryGet<SlotManager>(out _slotManager);
			SingletonManager.TryGet<NetworkPlayersManager>(out _networkPlayersManager);
			// OnInstanceFin is subscribed only when the network-player manager exists, and Dispose
			// removes it under the same null check.
			if (SingletonManager.TryGet(out _networkPlayersManager))
				_networkPlayersManager.StatsUpdated += OnInstanceFin;
			// Hide-and-seek hides chat message senders; Dispose resets this static flag so other modes
			// are unaffected.
			ChatMessageMessage.hideNSeek = MultiPlayerDataStorage.gameMode == GameModeTypes.HIDE_N_SEEK;
			new AuthorisationWithSkins(MultiPlayerDataStorage.gameMode, queueManager_.DefaultQueue);
			SingletonManager.Get<ScreenResolutionManager>().SetGraphicsQuality(ScreenResolutionManager.Quality.None, true, false);

			// The remaining loading steps are added to the queue from inside LoadIsland, not here.
			queueManager_.AddTask(LoadIsland);

			voxelAccess_.creativeMode = false;
		}

		private void OnInstanceFin()
		{
			Log.Info("PvpGameState::OnInstanceFin > StopRespawnTimer");
			loadoutStateController_.StopRespawnTimer();
		}

		private void LoadIsland()
		{
			QueueObserver queueObserver = new QueueObserver();
			queueObserver.AddQueue(queueManager_.DefaultQueue);

			new Preloader(queueObserver, false, true);

			island_ = ContentMap.CommonIslands[MultiPlayerDataStorage.islandId];
			// Island flag bits: bit 0 gives inverted access, bit 1 global light, bit 2 whether
			// wear is used.
			var inverted = BitMath.GetBit(island_.flags, 0);
			var globalLight = BitMath.GetBit(island_.flags, 1);
			EvriNex.GameEngineDataStorage.useWear = BitMath.GetBit(island_.flags, 2);

			voxelAccess_.SetAccess(globalLight, inverted, VoxelAccesType.WholeIsland);
			pvpManager_.SetInstanceData(island_);

			// The pause task is queued twice: its Done method next, and the task itself after the
			// socket entry and ReportAuthCompleted.
			pauseQueue_ = new PauseQueueTask();

			voxelEngine_.LoadMap(island_.GetFullMapPath(), true);
			SkyboxManager skyboxManager;
			if (SingletonManager.TryGet(out skyboxManager))
			{
				// The skybox loads only when a SkyboxManager singleton exists, at the position
				// parsed from the island's ';'-separated string.
				var pos = island_.skybox_position.SafeParse(';');
				skyboxManager.LoadSkybox(island_.skybox_model_id, false, pos);
			}

			LoadAllGraphics();
			gameEngineBindings_.manageLoot = false;

			queueManager_.AddTask(pauseQueue_.Done);

			ShapeManager shapeManager = SingletonManager.Get<ShapeManager>();
			ShapeManagerIndiana shapeManagerIndiana = SingletonManager.Get<ShapeManagerIndiana>();
			shapeManager.InitLoading(shapeManagerIndiana.PreProcessShapes(island_.id, ShapeSource.Common));

			EnterPvpManager enterPvpManager = new EnterPvpManager();
			enterPvpManager.ConnectSocketsAndEnterPvp(queueManager_.DefaultQueue);

			queueManager_.AddTask(ReportAuthCompleted);
			queueManager_.AddTask(pauseQueue_);

			WaitForVoxelEngineTask waitForVoxelEngineTask = new WaitForVoxelEngineTask();
			waitForVoxelEngineTask.duration = preloadSceneDuration;
			var playerManager = SingletonManager.Get<MyPlayerManager>();
			// Started marks the player spawned and hides its model, and Completed shows it again,
			// so the model stays hidden while the scene preloads.
			waitForVoxelEngineTask.Started +=
				() =>
				{
					playerManager.Spawned = true;
					playerManager.model.VisibleByControlMode = false;
					_slotManager.SelectFirstSlot(false);
				};
			waitForVoxelEngineTask.Completed +=
				(s, e) =>
				{
					playerManager.model.VisibleByControlMode = true;
				};

			queueManager_.AddTask(waitForVoxelEngineTask);

			// Engine activation, chat, Done and hiding the splash are added in this order, so the
			// splash is hidden after Done is queued.
			queueManager_.AddTask(gameEngineBindings_.Activate);
			queueManager_.AddTask(InitChat);
			queueManager_.AddTask(Done);

			queueManager_.AddTask(indianaGameBindings_.HideSplash);

			queueObserver.RemoveQueue(queueManager_.DefaultQueue);
			queueObserver.Start();

			// Done and OnInstanceFin both use this controller; it is assigned only here, at the
			// end of LoadIsland, after Done has been queued.
			loadoutStateController_ = new LoadoutStateController();
		}

		private void InitChat()
		{
			if (chatManager_ != null)
				chatManager_.OpenChat();
		}

		private void ReportAuthCompleted()
		{
		}

		private void Done()
		{
			myPlayerManager_.entity.enabled = true;

			loadoutStateController_.SetState(LoadoutStateController.State.Loadout);

			SoundProvider.SoundAmbientGroup(island_.sound_group_id);

			// Marks the session as online only once the player and loadout are enabled.
			MultiPlayerDataStorage.currentlyOnline = true;
		}

		public override void Dispose()
		{
			if (loadoutStateController_ != null)
				loadoutStateController_.Dispose();

			if (_networkPlayersManager != null)
				_networkPlayersManager.StatsUpdated -= OnInstanceFin;

			// Resets the static flag set in OnDataLoaded.
			ChatMessageMessage.hideNSeek = false;
		}
	}
}
