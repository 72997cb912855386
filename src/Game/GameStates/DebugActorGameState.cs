/*
 * Debug state that shows one player entity without a network. It builds a local stats model and
 * entity, and hangs an anchor on a rotator that a looping tween spins around a point in front of
 * the camera. While applyPosition is set, the anchor's pose is fed into the model at the view
 * update rate. Each time the entity's body view is rebuilt, its transform is placed relative to
 * the camera from the model's pose, and the resulting world pose is written back to the model.
 */
using SolleTo;
using SolleTo.GameStates;
using SolleTo.Infrastructure;
using EvriNex;
using EvriNex.Actors;
using EvriNex.Infrastructure;
using EvriNex.Models;
using EvriNex.Splashes;
using DG.Tweening;
using UnityEngine;

namespace Game.GameStates
{
	public class DebugActorGameState : GameState
	{
		public bool applyPosition;
		public bool changePosition;
		
		private GameObject anchor_;
		private CameraManager cameraManager_;
		private PlaymateEntity controller_;
		private HudStateSwitcher hudStateSwitcher_;
		private Vector3 lastPosition_;
		private Vector3 lastRotation_;
		private float lastTime_;
		private PlayerStatsModel model;
		
		public DebugActorGameState()
		{
		}
		
		public override void Init()
		{
			// Sets a one-second gap between the pose updates that Update sends.
			DataStorage.updateRateView = 1f;
		}

		public override void OnDataLoaded()
		{
			SingletonManager.Get<AnimatonsCacheHolder>().Load();
		}

		public override void OnLogicLoaded()
		{
			SingletonManager.Get(out hudStateSwitcher_);
			SingletonManager.Get(out cameraManager_);
			
			hudStateSwitcher_.Switch(HudStateId.List.ENGINE_OFF);
			
			model = new PlayerStatsModel();
			model.HealthMax = 100;
			model.nickname = "Awesome Player!";
			model.SkinId = EvriNex.Content.GameEngineContentMap.EngineConstants.DEFAULT_SKIN;
			controller_ = new PlaymateEntity(model);
			controller_.Controller.BodyViewUpdated += HandleBodyViewUpdated;
			
			GameObject rotator = new GameObject("Rotator");
			rotator.transform.SetParent(cameraManager_.Transform, false);
			rotator.transform.localPosition = new Vector3(0.0f, -1.41f, 8.59f);
			// Turns the rotator's local Y angle to -360 over 10 seconds at a steady rate and loops
			// forever. The tween's OnUpdate calls Update on every tween step.
			DOTween
				.To(() => rotator.transform.localEulerAngles, a => { rotator.transform.localEulerAngles = a; }, new Vector3(0f, -360f), 10f)
				.OnUpdate(Update)
				.SetLoops(-1)
				.SetEase(Ease.Linear);
			
			anchor_ = new GameObject("Anchor");
			anchor_.transform.SetParent(rotator.transform, false);
			anchor_.transform.localPosition = new Vector3(5f, 0.0f, 0.0f);
			
			applyPosition = false;
			changePosition = false;
			
			SingletonManager.Get<SplashScreenLogic>().HideSplashScreen();
		}
		
		private void HandleBodyViewUpdated(PlayerBodyViewUpdatedEventArgs obj)
		{
			Transform transform = controller_.Transform;
			
			transform.SetParent(cameraManager_.Transform, false);
			transform.localPosition = model.Position;
			transform.localEulerAngles = model.Rotation;
			// Detaching with worldPositionStays set to true turns the camera-relative pose into a
			// world pose, and that world pose is then stored back into the model.
			transform.SetParent(null, true);
			
			model.SetPosition(transform.position, transform.eulerAngles);
		}

		private void Update()
		{
			if(!applyPosition)
			{
				return;
			}
			
			if(Time.timeSinceLevelLoad - lastTime_ > DataStorage.updateRateView)
			{
				lastTime_ = Time.timeSinceLevelLoad;
				
				if(changePosition)
				{
					model.SetPosition(anchor_.transform.position, anchor_.transform.eulerAngles);
					lastPosition_ = anchor_.transform.position;
					lastRotation_ = anchor_.transform.eulerAngles;
				}
				else
				{
					// With changePosition off, the last sampled pose is sent again, so the entity
					// holds still. That pose stays zero until a first sample is taken.
					model.SetPosition(lastPosition_, lastRotation_);
				}
			}
		}
	}
}
