/*
 * Base for early tutorial steps that control the battle HUD. The constructor fetches the player
 * controls HUD and casts it to the project's battle HUD. SetStateUI maps tutorial object ids to
 * HUD game objects and shows or hides them together, and GetSlotByType finds the first panel slot
 * whose item has a given slot type.
 */
using Content;
using System.Collections.Generic;
using UnityEngine;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using EvriNex.Content;
using EvriNex.Managers;
using EvriNex.Player;
using EvriNex.Models;
using EvriNex;
using System.Collections.Generic;
using EvriNex.Gui;
using CraftyVoxelEngine;
using SolleTo;
using EvriNex.Infrastructure;

namespace Game.Tutorial
{
	public class TutorialStateStartGame : TutorialState
	{
		protected Game.Gui.BattleHudProject _battleHud;
		
		private List<GameObject> _uiObjects = new List<GameObject>(10);
		
		public TutorialStateStartGame() : base()
		{
			IPlayerControlsHud playerControlsHud;
			
			// If the lookup fails, _battleHud stays null and only an error is logged.
			if( EvriNex.GuiModuleHolder.TryGet(out playerControlsHud) )
			{
				_battleHud = ( Game.Gui.BattleHudProject )playerControlsHud;
			}
			else
			{
				Log.Error("[TutorialStateStartGame] Error get GuiModuleHolder from module holder");
			}
		}
		
		/// <summary>
		/// Scans only the 'p' slot list and skips null, empty and unknown items. It returns true
		/// with both outputs set for the first match, or false with both null.
		/// </summary>
		protected bool GetSlotByType (SlotManager slotManager, ArtikulSlotType slotType, out ArtikulsEntries artikulData, out SlotData slotData)
		{
			slotData = null;
			artikulData =  null;
			List<SlotData> slots = slotManager.slots['p'];
			
			foreach (SlotData slot in slots)
			{
				if (slot == null || slot.IsEmpty)
					continue;
				
				if (!GameEngineContentMap.Artikuls.TryGetValue (slot.artikul, out artikulData))
				{
					continue;
				}
				
				if (artikulData.artikul_slot_type != (int)slotType)
				{
					artikulData = null;
					continue;
				}
				
				slotData = slot;
				
				break;
			}
			
			return slotData != null;
		}

		public void SetStateUI(int uiId, bool isActive)
		{
			SetStateUI(new[]{uiId}, isActive);
		}
		
		public void SetStateUI(int[] uiIds, bool isActive)
		{
			// The list is reused between calls, so it is cleared before gathering.
			_uiObjects.Clear();
			
			System.Array.ForEach(uiIds, ( int uiId ) =>
			{
				switch( uiId )
				{
					case TutorialObjectID.MeleeWeaponsSelector:
						_uiObjects.Add(_battleHud.root.meleeSlots.meleeWeaponSlot.gameObject);
						break;
					case TutorialObjectID.MeleeWeapons:
						_uiObjects.Add(_battleHud.root.meleeSlots.gameObject);
						break;
					case TutorialObjectID.MenuButton:
						_uiObjects.Add(_battleHud.root.menuButton.gameObject);
						break;
					case TutorialObjectID.Attack:
						_uiObjects.Add(_battleHud.root.actionSlots.fireSlot.gameObject);
						break;
					case TutorialObjectID.ChangeWeapon:
						_uiObjects.Add(_battleHud.root.weaponSlots.weaponSelector.gameObject);
						break;
					case TutorialObjectID.Grenade:
						_uiObjects.Add(_battleHud.root.actionSlots.grenadeSlot.gameObject);
						break;
					// Move and Jump are matched in a nested switch. Any other id reaches the inner
					// default, whose return only leaves the lambda for that id, so unknown ids are
					// skipped and the rest are still gathered.
					default:
						switch( uiId )
						{
							case TutorialObjectID.Move:
								_uiObjects.Add(_battleHud.joystick.gameObject);
								break;
							case TutorialObjectID.Jump:
								_uiObjects.Add(_battleHud.root.actionSlots.jumpSlot.gameObject);
								break;
							default:
								return;
						}
						
						break;
				}
			});
			
			// Toggles everything gathered at once; for example {Move, Jump} with false hides the
			// joystick and the jump slot.
			_uiObjects.ForEach(( GameObject x ) => x.SetActive(isActive));
		}
	}
}
