/*
 * Base types for item slots. BaseUISlot holds the display widgets; InventoryUISlot turns the
 * OnClick, OnDrag and OnDrop messages into overridable actions. Drag state is static and shared by
 * all slots, so one item is dragged at a time, mirrored on the cursor and cleared by StopDrag.
 * Swaps, moves and loot drops go through slotController, then refresh the affected views and
 * reselect a player panel slot whose toggle is on.
 */
using UnityEngine;
using EvriNex.Models;

namespace EvriNex {
	// used to display items everywhere
	public abstract class BaseUISlot : MonoBehaviour {
		public UISprite icon;
		public UIWidget border;
		public UILabel label;
		public UISprite emptySprite;
	}

	public abstract class InventoryUISlot : BaseUISlot {
		public UISlider durabilitySlider;
		public UISprite tempIcon;
		public int slotID;
		
		/// <summary>
		/// Set in DragAction, read by DropAction and DropCurrentItemToLoot, cleared by StopDrag.
		/// </summary>
		private static InventoryUISlot dragFromSlot;
		private static SlotData draggedItem;
		public SlotController slotController;
		public string itemName;
		
		public abstract void UpdateSlotView();
		protected abstract void ClickAction();
		
		public SlotData ObservedItem { get; set; }
		public static BackpackUISlot selectedSlot { get; protected set; }
		
		protected virtual void DragAction(Vector2 delta) {
			// Starts only when nothing is dragged yet and this slot holds an item, so repeated
			// drag events of one gesture don't restart it.
			if (draggedItem == null && !ObservedItem.IsEmpty) {
				UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;
				dragFromSlot = this;
				draggedItem = ObservedItem;
				UpdateCursor();
			}
		}

		protected virtual void DropAction(GameObject go) {
			if (draggedItem != null && dragFromSlot != null) {
				SwapSlots(dragFromSlot, this);
			}
		}

		private void OnClick() {
			ClickAction();
		}

		private void OnDrag(Vector2 delta) {
			DragAction(delta);
		}

		private void OnDrop(GameObject go) {
			DropAction(go);
		}
		
		// if dropped outside any item - end dragging
		private void OnDropEnd() {
			StopDrag();
		}

		public static void StopDrag() {
			if (draggedItem != null) {
				dragFromSlot = null;
				draggedItem = null;
				UpdateCursor();
			}
		}

		protected virtual void SwapSlots(InventoryUISlot slotFrom, InventoryUISlot slotTo) {
			// Dropping onto a grenade slot changes nothing.
			if (slotTo.ObservedItem.isGrenade) {
				return;
			}
			// Dragging out of a craft result swaps no data; only the target view is refreshed.
			if (slotFrom is CraftResultUISlot) {
				// simply don't swap anything, but update
				slotTo.UpdateSlotView();
			}
			else {
				slotController.SwapSlots(slotFrom.ObservedItem, slotTo.ObservedItem);
				slotFrom.UpdateSlotView();
				slotTo.UpdateSlotView();
			}
			
			TryUpdatePlayerPanelSlot(slotFrom);
			TryUpdatePlayerPanelSlot(slotTo);
			
			Logic.SlotLogic.ReportSwapSlots();
		}

		protected virtual void MoveSlot(InventoryUISlot slotFrom, InventoryUISlot slotTo, int count) {
			slotController.MoveSlot(slotFrom.ObservedItem, slotTo.ObservedItem, count);
			// Refreshes selectedSlot instead of slotFrom, so slotFrom is expected to be the
			// selected slot, as in BackpackUISlot.
			selectedSlot.UpdateSlotView();
			UpdateSlotView();
			
			TryUpdatePlayerPanelSlot(slotFrom);
			TryUpdatePlayerPanelSlot(slotTo);
		}

		private void TryUpdatePlayerPanelSlot(InventoryUISlot slot) {
			var playerPanelUISlot = slot as PlayerPanelUISlot;
			// A panel slot whose toggle is on is selected again so it reflects the changed
			// contents.
			if (playerPanelUISlot != null && playerPanelUISlot.selectionToggle.value) {
				slotController.SelectSlot(playerPanelUISlot.ObservedItem);
			}
		}
		
		public void DropCurrentItemToLoot() {
			// Only a temporary, non-empty item dragged from a slot other than a craft result goes
			// to loot; the drag ends in every case.
			if (draggedItem != null && dragFromSlot != null && !draggedItem.IsEmpty && draggedItem.isTemp && !(dragFromSlot is CraftResultUISlot)) {
				slotController.DropSlotToLoot(draggedItem);
				dragFromSlot.UpdateSlotView();
				
				TryUpdatePlayerPanelSlot(dragFromSlot);
			}
			StopDrag();
		}

		private static void UpdateCursor() {
			if (draggedItem != null) {
				// Count 1 or less shows just the name; count 5 shows the name followed by "(5)".
				UICursor.Set(dragFromSlot.icon.atlas, dragFromSlot.icon.spriteName, dragFromSlot.ObservedItem.count <= 1 ? dragFromSlot.itemName : string.Format("{0} ({1})", dragFromSlot.itemName, dragFromSlot.ObservedItem.count));
			}
			else {
				UICursor.Clear();
			}
		}
	}
}
