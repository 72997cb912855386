/*
 * Tutorial step that completes once the camera has turned more than 30 degrees from where it faced
 * at start. OnStart records the starting direction, locks mobile movement and schedules the hiding
 * of HUD controls. Update measures the angle each frame, and OnComplete unlocks movement and sends
 * a statistics event.
 */
using Content;
using SolleTo.Infrastructure;
using EvriNex;
using EvriNex.Gui;
using EvriNex.Infrastructure;
using EvriNex.Managers;
using EvriNex.Player;
using UnityEngine;

namespace Game.Tutorial
{
	public class TutorialStateRotate : TutorialStatePlayerControl
	{
		/// <summary>
		/// In degrees, compared with Vector3.Angle, which ranges from 0 to 180.
		/// </summary>
		private const float rotationDistanceClamp = 30;
		
		private SolleTo.Infrastructure.CameraManager _cameraManager;
		private InputManagerNGUI _inputManagerNgui;
		/// <summary>
		/// Reset in OnStart and set in OnComplete.
		/// </summary>
		private bool _completed;
		
		public TutorialStateRotate() : base()
		{
			title = "ui.tutor.look";
			label.itemId = TutorialObjectID.Look;
			label.anchor = TutorialAnchor.Center;
			label.invisibleHighlight = false;
			
			arrow = new TutorialHighlight ();
			arrow.anchor = TutorialAnchor.Left;
			
			SingletonManager.Get(out _cameraManager);
			SingletonManager.Get(out _inputManagerNgui);
		}

		public override void OnStart ()
		{
			_completed = false;
			// Half a second after start, hides the menu button, the melee slots, the joystick and the
			// jump, fire and weapon selector buttons, unless the step has already completed.
			new SolleTo.Utils.UnityTimer(0.5f, true).Completeted +=
				() =>
				{
					if (!_completed)
					{
						SetStateUI(new int[]{TutorialObjectID.MenuButton, TutorialObjectID.MeleeWeapons, TutorialObjectID.Move, TutorialObjectID.Jump, TutorialObjectID.Attack, TutorialObjectID.ChangeWeapon}, false);
					}
				};
			
			if (_inputManagerNgui.MobileInput != null)
			{
				_inputManagerNgui.MobileInput.lockMove = true;
			}
			
			// Must be set before base.OnStart subscribes Update, because Update compares against
			// it.
			start = _cameraManager.Transform.forward;
					
			base.OnStart ();
		}

		public override void OnComplete()
		{
			_completed = true;
			if (_inputManagerNgui.MobileInput != null)
			{
				_inputManagerNgui.MobileInput.lockMove = false;
			}
			
			StatisticsManager.SendEvent ("af_tutorial_1");
			
			base.OnComplete();
		}
		
		protected override void Update()
		{
			// For example, a 45-degree turn gives 45 > 30 and completes, while exactly 30 does
			// not.
			float angle = Vector3.Angle (start, _cameraManager.Transform.forward);
			
			if (angle > rotationDistanceClamp)
			{
				// Shows the joystick again as the step completes.
				SetStateUI (TutorialObjectID.Move, true);
				Complete();
			}
		}
	}
}
