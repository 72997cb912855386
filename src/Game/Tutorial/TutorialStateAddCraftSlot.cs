/*
 * Tutorial step that waits for the player to put one item into one cell of the craft grid. The
 * constructor stores the item and cell, OnStart finds the object to highlight and subscribes to
 * craft-slot additions, and OnComplete unsubscribes.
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
using EvriNex.Infrastructure;

namespace Game.Tutorial
{
	public class TutorialStateAddCraftSlot : TutorialStateCraft
	{
		private int articulId_;
		private int x_;
		private int y_;
		
		public TutorialStateAddCraftSlot (int articulId, int x, int y)
		{
			articulId_ = articulId;
			x_ = x;
			y_ = y;
			
			label.itemId = TutorialObjectID.Craft_SelectSlot;
		}
		
		public override void OnStart()
		{
			label.tutorialObject = TutorialView.FindTutorialObject(label.itemId, x_, y_, promptsManager.CurrentPrompt.recipe.isHandmade);
			
			slotManager.CraftSlotAdded += HandleCraftSlotAdded;
		}
		
		public override void OnComplete()
		{
			slotManager.CraftSlotAdded -= HandleCraftSlotAdded;
		}
		
		private void HandleCraftSlotAdded (object sender, CraftSlotAddRemoveArgs e) {
			// The item and both coordinates must all match, so the right item in another cell, or
			// another item in this cell, leaves the step running.
			if (e.Artikul == articulId_ && e.x == x_ && e.y == y_) {
				Complete();
			}
		}
	}
}
