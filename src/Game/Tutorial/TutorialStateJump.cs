/*
 * Tutorial step that waits for the space key. On start it hides the type-3 place shapes and shows
 * the jump button. On completion it unsubscribes, sends a statistics event, shows the shapes again
 * at fixed positions and reveals the melee weapon loot.
 */
using Content;
using UnityEngine;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using EvriNex.Content;
using EvriNex.Managers;
using EvriNex.Player;
using EvriNex.Models;
using EvriNex;
using EvriNex.Gui;
using CraftyVoxelEngine;
using SolleTo;
using SolleTo.Infrastructure;
using EvriNex.ShapeEngine;

namespace Game.Tutorial
{
	public class TutorialStateJump : TutorialStateStartGame
	{
		private InputManager inputManager_;
		
		private PromptsManager _promptsManager;
		
		private LootItem _lootItem;
		
		public TutorialStateJump ()
		{
			title = "ui.tutor.jump";
			label.itemId = TutorialObjectID.Jump;
			label.anchor = TutorialAnchor.Right;
			
			SingletonManager.Get (out inputManager_);
			SingletonManager.Get (out _promptsManager);
		}
		
		public override void OnStart ()
		{
			SetMovingPlace (false);
			
			SetStateUI(TutorialObjectID.Jump, true);
			
			inputManager_.ButtonPressed += HandleButtonPressed;
		}
		
		public override void OnComplete ()
		{
			inputManager_.ButtonPressed -= HandleButtonPressed;
			
			StatisticsManager.SendEvent ("af_tutorial_4");
			
			SetMovingPlace (true);
			
			SpawnLoot();
		}
		
		private void HandleButtonPressed (object sender, InputEventArgs e) {
			// Any key other than space is ignored.
			if (e.keyCode == KeyCode.Space)
			{
				Complete();
			}
		}
		
		private void SetMovingPlace(bool isActive)
		{
			ShapeManager shapeManager = SingletonManager.Get<ShapeManager>();
			
			foreach (ShapeInstance shape in shapeManager.Shapes)
			{
				if (shape.typeId != 3)
					continue;
				
				// False hides the shape. True shows it, and ids 104 and 103 are also moved.
				shape.Container.SetActive(isActive);
				
				if (!isActive)
					continue;
				
				if (shape.id == 104)
				{
					shape.Container.transform.position = new Vector3(55.51f, 11.1f, 118.5f);
				}
				else if (shape.id == 103)
				{
					shape.Container.transform.position = new Vector3(55.51f, 12.622f, 118.5f);
				}
			}
		}
		
		private void SpawnLoot()
		{
			// The init step's PrepareLoot spawns this item hidden and stores it under this key; if
			// the entry is missing, nothing is shown.
			if (TutorialManager.loots.TryGetValue(ContentMap.GameConstants.TUTORIAL_WEAPON_MELEE, out _lootItem))
			{
				_lootItem.GameObject.SetActive(true);
			}
		}
	}
}
