/*
 * Base for voxel rooms that load one level through the default queue. Init fetches the shared
 * managers and hides the camera; a subclass then calls StartQueue, which lets LoadLevel add its
 * work and queues spawning, engine and tool activation, asset cleanup, hiding the splash and
 * finally Start. Start resets input and turns the camera, the player entity and its input back on.
 * Dispose only disposes the client tools.
 */
using SolleTo.Content;
using SolleTo.Infrastructure;
using EvriNex.Gui;
using EvriNex.Player;
using EvriNex.Managers;
using CraftyVoxelEngine;
using Game.Statistics;

namespace Game.GameStates
{
	public abstract class VoxelRoomGameState : IndianaGameState
	{
		protected CameraManager cameraManager;
		protected IndianaClientTools clientTools;
		protected PlayerSpawnManager playerSpawnManager;
		protected QueueManager queueManager;
		protected MyPlayerManager myPlayerManager;
		protected LoadingProgressStatistics loadingStatistics;
		private SlotManager _slotManager;

		/// <summary>
		/// Called inside StartQueue before any of its tasks are added, so whatever it queues is
		/// placed ahead of graphics, spawning and activation.
		/// </summary>
		protected abstract void LoadLevel();

		protected VoxelRoomGameState()
		{
		}

		public override void Dispose()
		{
			clientTools.Dispose();
		  }

		  public override void Init()
		  {
			base.Init();
			SingletonManager.Get(out cameraManager);
			SingletonManager.Get(out queueManager);
			SingletonManager.Get(out clientTools);
			SingletonManager.Get(out myPlayerManager);
			SingletonManager.Get(out loadingStatistics);
			SingletonManager.Get(out _slotManager);
			loadingStatistics.Report(3);
			// The camera stays hidden from here until Start calls SetVisiblePlease(this) again.
			cameraManager.SetVisiblePlease(this, false);
			playerSpawnManager = new PlayerSpawnManager();
		   }

		protected virtual void Start()
		{
			var inputManager = SingletonManager.Get<InputManager>();
			inputManager.Reset();
			cameraManager.SetVisiblePlease(this);
			myPlayerManager.entity.enabled = true;
			myPlayerManager.model.EnableInput = true;
		}

		protected void StartQueue()
		{
			loadingStatistics.Report(5);

			QueueObserver queueObserver = new QueueObserver();
			queueObserver.AddQueue(queueManager.DefaultQueue);
			Preloader preloader = new Preloader(queueObserver, false, false);
			preloader.offset = 0.2f;
			preloader.ratio = 0.8f;

			// Загружаем уровень.
			LoadLevel();
			LoadAllGraphics();

			// Spawn is queued twice: once right after loading, and again just before Start.
			queueManager.AddTask(playerSpawnManager.Spawn);

			WaitForVoxelEngineTask waitForVoxelEngineTask = new WaitForVoxelEngineTask();
			var playerManager = SingletonManager.Get<MyPlayerManager>();
			waitForVoxelEngineTask.Started +=
				() =>
				{
					playerManager.Spawned = true;
					// Unlike the PvP state, the model is not hidden while the engine catches up.
					_slotManager.SelectFirstSlot(true);
				};
			queueManager.AddTask(waitForVoxelEngineTask);

			queueManager.AddTask(bindings.Activate);
			queueManager.AddTask(clientTools.Activate);

			LoadingNewsManager loadingNewsManager = SingletonManager.Get<LoadingNewsManager>();
			queueManager.AddTask(loadingNewsManager.CloseWindow);

			queueManager.AddTask(Clear);

			queueManager.AddTask(indianaGameBindings.HideSplash);

			queueManager.AddTask(playerSpawnManager.Spawn);

			queueManager.AddTask(Start);

			queueObserver.RemoveQueue(queueManager.DefaultQueue);
			queueObserver.Start();
		}
		
		private void Clear()
		{
			// Unloads Unity assets no longer referenced, queued after activation and before the
			// splash is hidden.
			UnityEngine.Resources.UnloadUnusedAssets();
			loadingStatistics.Report(7);
		}
	}
}
