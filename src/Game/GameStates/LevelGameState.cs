using Content;
using CraftyVoxelEngine;
using EvriNex;
using EvriNex.ShapeEngine;
using Game.Gui;
using SolleTo.Infrastructure;
using SolleTo.Utils;

namespace Game.GameStates
{
	public class LevelGameState : VoxelRoomGameState
	{
		private LevelsManager levelsManager_;
		private PromptsManager promptsManager_;
		private LevelProgressController levelProgressController_;
		
		public LevelGameState()
		{
		}

		public override void Init()
		{
			base.Init();
			
			SingletonManager.Get(out levelsManager_);
			SingletonManager.Get(out promptsManager_);
			SingletonManager.Get(out levelProgressController_);
		}
		
		protected override void LoadLevel()
		{
			// Set before the level is loaded so spawning uses level mode.
			playerSpawnManager.mode = SpawnMode.Level;

			Level level = levelsManager_.currentLevel;
			//Скайбоксик
			SkyboxManager skyboxManager;
			if (SingletonManager.TryGet(out skyboxManager))
			{
				// The skybox position string is split on ';' into a vector.
				UnityEngine.Vector3 position = Vector3Utils.SafeParse(level.locationEntry.skybox_position, ';');
				skyboxManager.LoadSkybox(level.locationEntry.skybox_model_id, false, position);
			}
			
			clientTools.Load(level, true);
			// The level's flags grant digging and building; loot of a dug block is the player's.
			SingletonManager.Get<VoxelAccess>().SetAccess(level.CanBuild, level.CanDig, VoxelAccesType.WholeIsland, !level.CanDigHand);
			bindings.manageLoot = true;
			SingletonManager.Get<VoxelEngine>().interaction.levelMode = true;
		}

		public override void OnDataLoaded()
		{
			// Queued as the match states queue theirs, so that the state's logic is loaded (the HUDs
			// subscribed) before Start switches the HUD.
			queueManager.AddTask(StartQueue);
			SingletonManager.Get<ScreenResolutionManager>().SetGraphicsQuality(ScreenResolutionManager.Quality.None, true, false);
		}

		protected override void Start()
		{
			base.Start();

			// The managers are notified only after base.Start, in this order.
			levelsManager_.OnLevelStarted();
			levelProgressController_.OnLevelStarted();
			promptsManager_.HandleLevelStarted();
			levelsManager_.InitTutorial();
			// The tutorial finishes its level by its own steps.
			if (levelsManager_.currentLevel.Id != ContentMap.GameConstants.TUTORIAL_LEVEL_ID)
			{
				SingletonManager.Get<InputObserver>().ShapeInteraction.InteractiveShapeEnter += HandleShapeEnter;
			}
		}

		/// <summary>
		/// The player who reaches a chest of the level opens it (the secret chest is a star); the
		/// one who reaches the level's finish completes it and sees its result.
		/// </summary>
		private void HandleShapeEnter(object sender, ShapeEventArgs args)
		{
			if (args.Shape.typeId == ContentMap.GameConstants.CHEST)
			{
				levelsManager_.OpenChest(args.Shape.id, args.Shape.IslandObject.position);
			}
			else if (args.Shape.typeId == ContentMap.GameConstants.SECRET_CHEST)
			{
				levelsManager_.OpenSecretChest(args.Shape.IslandObject.position);
			}
			else if (args.Shape.typeId == ContentMap.GameConstants.FINISH_LEVEL_TASK)
			{
				((ShapeInteraction)sender).InteractiveShapeEnter -= HandleShapeEnter;
				levelsManager_.CompleteLevel();
				SingletonManager.Get<PlayerWindowsHolderIndiana>().ShowLevelCompletedWindow();
			}
		}
	}
}
