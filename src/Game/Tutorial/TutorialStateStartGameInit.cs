/*
 * Invisible first tutorial step that sets up the level and completes at once inside OnStart. It
 * clears leftover loot, turns on loot management and level mode, and listens for shape entries. It
 * sends the init statistic, preloads tutorial weapon resources, disables voxel interaction, and
 * spawns the melee and ranged weapon loot hidden for later steps to reveal. The shape listener
 * stays subscribed after completion until a finish-level shape is entered.
 */
using Content;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using EvriNex;
using EvriNex.Content;
using EvriNex.Gui;
using EvriNex.Infrastructure;
using EvriNex.Managers;
using EvriNex.Models;
using EvriNex.Player;
using EvriNex.ShapeEngine;
using CraftyVoxelEngine;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Tutorial
{
	public class TutorialStateStartGameInit : TutorialState
	{
		private SlotManager _slotManager;
		private GameEngineBindings _gameEngineBindings;
		private VoxelEngine _voxelEngine;
		private InputObserver _inputObserver;

		private MyPlayerManager _myPlayerManager;
		private LevelsManager _levelsManager;
		
		public TutorialStateStartGameInit ()
		{
			invisible = true;
			
			SingletonManager.Get (out _slotManager);
			SingletonManager.Get (out _gameEngineBindings);
			SingletonManager.Get (out _voxelEngine);
			SingletonManager.Get (out _inputObserver);
			SingletonManager.Get (out _myPlayerManager);
			SingletonManager.Get (out _levelsManager);
		}
		
		public override void OnStart()
		{
			ClearLoots();

			_gameEngineBindings.manageLoot = true;
			_voxelEngine.interaction.levelMode = true;
			
			_inputObserver.ShapeInteraction.InteractiveShapeEnter += OnInteractiveRestartShapeEnter;
			
			StatisticsManager.SendEvent ("af_tutorial_init");
			
			ProcessWeapons();

			ProcessVoxelInteraction();
			
			PrepareLoot();
			
			Complete();
		}

		private void ClearLoots()
		{
			// Returns without clearing when the shared dictionary is null.
			if(TutorialManager.loots == null)
			{
				return;
			}

			foreach(var loot in TutorialManager.loots)
			{
				loot.Value.Destroy();
			}
			
			TutorialManager.loots.Clear();
		}

		private void OnInteractiveRestartShapeEnter(object sender, ShapeEventArgs args)
		{
			var shape = args.Shape;

			// A finish-level shape only removes this handler. A type-1 shape sends the player back
			// to the current level's spawn position and rotation, as often as it is entered.
			if (shape.typeId == ContentMap.GameConstants.FINISH_LEVEL_TASK)
			{
				_inputObserver.ShapeInteraction.InteractiveShapeEnter -= OnInteractiveRestartShapeEnter;
			}
			else if(shape.typeId == 1)
			{
				_myPlayerManager.ResetPlayerPosition(_levelsManager.currentLevel.SpawnPosition, _levelsManager.currentLevel.SpawnRotation, true);
			}
		}

		/// <summary>
		/// Nothing to undo here, because the shape handler removes itself.
		/// </summary>
		public override void OnComplete()
		{
		}
		
		private void ProcessWeapons()
		{
			// Collects the grenade and both weapon entries that exist in the content map and skips
			// missing ones, then hands the list to the preload controller.
			List<ArtikulsEntries> compareList = new List<ArtikulsEntries>();
			
			ArtikulsEntries artikulsEntry = null;
			
			if (GameEngineContentMap.Artikuls.TryGetValue((ushort)ContentMap.GameConstants.TUTORIAL_GRENADE, out artikulsEntry))
			{
				compareList.Add(artikulsEntry);
			}
			
			if (GameEngineContentMap.Artikuls.TryGetValue((ushort)ContentMap.GameConstants.TUTORIAL_WEAPON_2, out artikulsEntry))
			{
				compareList.Add(artikulsEntry);
			}
			
			if (GameEngineContentMap.Artikuls.TryGetValue((ushort)ContentMap.GameConstants.TUTORIAL_WEAPON_1, out artikulsEntry))
			{
				compareList.Add(artikulsEntry);
			}
			
			EvriNex.Managers.ArtikulResourcePreloadController artikulResPreloadCtrl = null;
			
			SingletonManager.Get(out artikulResPreloadCtrl);
			
			artikulResPreloadCtrl.StartPreload(compareList);
		}
		
		private void ProcessVoxelInteraction()
		{
			VoxelEngine voxelEngineLink;
			
			SingletonManager.TryGet(out voxelEngineLink);
			voxelEngineLink.interaction.enabled = false;
		}
		
		private void PrepareLoot()
		{
			GameEngineBindings gameEngineBindings;
			
			SingletonManager.Get(out gameEngineBindings);
			
			// Uses the indexer rather than TryGetValue, so the melee and ranged ids must exist in
			// the content map.
			ArtikulsEntries weaponArtikul = GameEngineContentMap.Artikuls[ContentMap.GameConstants.TUTORIAL_WEAPON_MELEE];
			
			// Parsed from a constant string split on ';'.
			Vector3 weaponPos =	Vector3Utils.SafeParse(ContentMap.GameConstants.TUTORIAL_WEAPON_PLACE, ';');
			
			LootItem weaponLootItem = gameEngineBindings.LootManager.SpawnLoot((ushort)weaponArtikul.id, weaponPos);
			
			// Stored under the content constant, so the jump step can look it up and show it.
			TutorialManager.loots.Add (ContentMap.GameConstants.TUTORIAL_WEAPON_MELEE, weaponLootItem);
			
			// Stays hidden until a later step activates it; the jump step does this for the melee
			// weapon.
			weaponLootItem.GameObject.SetActive(false);			
			
			//range
			
			ArtikulsEntries weaponArtikulRange = GameEngineContentMap.Artikuls[ContentMap.GameConstants.TUTORIAL_WEAPON_RANGE];
			
			Vector3 weaponRangePos = Vector3Utils.SafeParse(ContentMap.GameConstants.TUTORIAL_WEAPON_RANGE_PLACE, ';');
			
			LootItem weaponLootItemRange = gameEngineBindings.LootManager.SpawnLoot((ushort)weaponArtikulRange.id, weaponRangePos);
			
			TutorialManager.loots.Add (ContentMap.GameConstants.TUTORIAL_WEAPON_RANGE, weaponLootItemRange);
			
			weaponLootItemRange.GameObject.SetActive(false);			
		}
	}
}
