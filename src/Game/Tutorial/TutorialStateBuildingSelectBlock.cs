/*
 * Tutorial step that gives the player the building block and waits for them to change the active
 * slot. OnStart turns on free prompt mode, shows the melee slot bar and adds the block; any change
 * of active slot completes the step, whichever slot is picked.
 */
using EvriNex.Models;
using EvriNex.Managers;
using Content;

namespace Game.Tutorial
{
	public sealed class TutorialStateBuildingSelectBlock : TutorialStateStartGame
	{
		private SlotManager _slotManager;
		private PromptsManager _promptsManager;
		private SlotData _slotDataBlock;

		public TutorialStateBuildingSelectBlock()
		{
			title = " ";
			label.itemId = TutorialObjectID.MeleeBlock1;
			label.anchor = TutorialAnchor.Center;
			arrow = new TutorialHighlight();
			arrow.anchor = TutorialAnchor.Right;
			
			SingletonManager.Get (out _slotManager);
			SingletonManager.Get (out _promptsManager);
		}

		public override void OnStart()
		{
			_promptsManager.freeMode = true;
			
			SetStateUI(TutorialObjectID.MeleeWeapons, true);
			
			SpawnBlocks();
			
			_slotManager.OnActiveSlotChanged += HandleActiveSlotChanged;
		}

		private void HandleActiveSlotChanged()
		{
			// Unsubscribes first, so only the first slot change is handled.
			_slotManager.OnActiveSlotChanged -= HandleActiveSlotChanged;
			
			StatisticsManager.SendEvent ("af_tutorial_7");
			
			Complete();
		}

		private void SpawnBlocks()
		{
			SlotManager slotManager = SingletonManager.Get<SlotManager>();
			// Adds 999 of the block to the panel or, failing that, the backpack, and writes the
			// slot it used into _slotDataBlock.
			slotManager.TryAddToPanelOrBackpack ((ushort)ContentMap.GameConstants.TUTORIAL_BUILDING_BLOCK, 999, out _slotDataBlock, true, 0, true);
		}
	}
}
