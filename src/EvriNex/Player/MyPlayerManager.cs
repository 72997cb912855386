/*
 * Owns the local player's stats model and entity and keeps them in step with server messages and
 * the camera. OnDataLoaded creates the model once and subscribes to its position, death and
 * resurrection events. Because reinitialization is allowed, later Init calls resubscribe the
 * existing entity's controllers instead of rebuilding them. Status messages update health, armor
 * and skills only after a warm-up that restarts on reset, death and resurrection. Reset and
 * thread-stop hooks restore or clear the model's visibility and input flags.
 */
using System;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using EvriNex.Infrastructure;
using EvriNex.Managers;
using EvriNex.Models;
using CraftyVoxelEngine;
using Extensions;
using RemoteData.Socket;
using UnityEngine;

namespace EvriNex.Player
{
	/// <summary>
	/// Хэндлим изменения статистики, а также делаем синхронизацию со всеми
	/// сопутствующими объектами: камерой, игроком
	/// </summary>
	public class MyPlayerManager : PermanentSingleton
	{
		private bool spawned_;
		public event Action PlayerSpawned;

		public bool Spawned
		{
			get
			{
				return spawned_;
			}
			// Raises PlayerSpawned on every assignment of true, repeated ones included; false is
			// stored silently.
			set
			{
				spawned_ = value;
				if (value && PlayerSpawned != null)
				{
					PlayerSpawned();
				}
			}
		}
		
		/// <summary>
		/// Status messages ignored since the last reset, death or resurrection.
		/// </summary>
		private int skipedFirstStatusMessageCount;

		public MyPlayerEntity entity;
		public Vector3 headRotation;
		public MyPlayerStatsModel model;

		public event Action OnSyncRecieved;
		public event Action OnUnhidePlayer;
		public event Action SetHidden;
		public Vector3 lastSpawnPosition;
		public Vector3 lastSpawnRotation;

		private CameraManager cameraManager_;
		private ControlModeManager controlModeManager_;
		private CursorManager cursorManager_;

		public override bool AllowReinitialization
		{
			get
			{
				return true;
			}
		}

		public override void Dispose()
		{
			skipedFirstStatusMessageCount = 0;

			if (entity != null)
			{
				entity.Dispose();
			}

			if (model != null)
			{
				model.Dispose();
			}
		}

		public void EnablePlayerControls(bool value)
		{
			// Controls and cursor are opposite: disabling controls hides the player by substate
			// and shows the cursor, then the control mode is re-evaluated.
			model.VisibleBySubstate = value;
			model.EnableInput = value;
			cursorManager_.SetVisiblePlease(this, !value);
			controlModeManager_.UpdateState();
		}

		public void SetHiddenPosition(int voxelId, Vector3 position, int rotation)
		{
			model.hideVoxel.voxelId = voxelId;
			model.hideVoxel.position = position;
			model.hideVoxel.rotation = rotation;
			SetHidden.SafeInvoke();
		}

		public void ResetPlayerPosition(Vector3 position, Vector3 rotation, Boolean teleport = false)
		{
			entity.Controller.ResetPosition(position, rotation, teleport);
		}

		public void SyncRecieved()
		{
			OnSyncRecieved.SafeInvoke();
		}

		public void UnhidePlayer()
		{
			OnUnhidePlayer.SafeInvoke();
		}

		public override void Init()
		{
			SingletonManager.Get(out cursorManager_);
			SingletonManager.Get(out controlModeManager_);
			SingletonManager.Get(out cameraManager_);

			if (entity != null)
			{
				entity.Controller.Resubscribe();
				entity.SoundController.Resubscribe();
				entity.MyActionsController.Resubscribe();
			}
		}

		public override void OnDataLoaded()
		{
			// Returning early when a model exists lets model and entity survive reinitialization.
			if (model != null)
			{
				return;
			}

			model = new MyPlayerStatsModel();
			model.HealthMax = GameEngineDataStorage.defaultHealth;
			model.IsMyPlayer = true;
			model.Reset();

			model.PositionUpdated += HandlePositionUpdated;
			model.Ressurected += HandlePlayerHealthChanging;
			model.Died += HandlePlayerHealthChanging;

			entity = new MyPlayerEntity(model);
		}

		private void HandlePlayerHealthChanging()
		{
			skipedFirstStatusMessageCount = 0;
		}

		private void HandlePositionUpdated(bool _)
		{
			// Keeps only the camera's pitch as the head rotation.
			headRotation = new Vector3(cameraManager_.Transform.localEulerAngles.x, 0f, 0f);
		}

		public void HandlePlayerStatusChanged(PlayerStatusMessage message)
		{
			// Drops five messages: counts 0 to 4 return, so the sixth message after a reset is the
			// first one applied.
			if (skipedFirstStatusMessageCount < 5)
			{
				skipedFirstStatusMessageCount++;
				return;
			}

			// Update health
			model.HealthCurrent = message.health;
			model.ArmorCurrent = message.armor;
			model.SetSkillsEffect(message.SkillIds);
		}

		public override void OnLogicLoaded()
		{
			entity.Controller.AddUi();

			model.VisibleGameState = true;
		}

		public override void OnReset()
		{
			skipedFirstStatusMessageCount = 0;
			Spawned = false;

			if (model != null)
			{
				model.VisibleBySubstate = true;
				model.VisibleByControlMode = true;
				model.visibility.Reset();
				model.Reset();
				model.SetSide(0, false, true);

				model.speedBoost = 0;
				model.isLastHider = false;
				model.allowSpawnReport = false;
			}
		}


		public override void OnThreadStop()
		{
			if (model != null)
			{
				model.EnableInput = false;
				model.VisibleBySubstate = false;
				model.VisibleByControlMode = false;
				model.VisibleGameState = false;
			}
		}

		public bool IsEnoughMoney(int type, int amount)
		{
			if (model == null)
			{
				return false;
			}

			// Type 2 selects game money and any other type selects crystals; holding exactly the
			// amount counts as enough.
			int currencyValue = type == 2 ? model.GameMoneyAmount : model.CrystalsAmount;

			if(currencyValue >= amount)
				return true;

			return false;
		}
	}
}
