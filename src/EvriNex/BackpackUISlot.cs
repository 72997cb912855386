using UnityEngine;

namespace EvriNex {
	/// <summary>
	/// Backpack slot with click-to-select and move. Only one slot is selected at a time, and it is
	/// held in the static selectedSlot that all slots share.
	/// </summary>
	public class BackpackUISlot : InventoryUISlot {
		public GameObject selectionSprite;
		public UIScrollView scrollView;
		
		private Transform mTrans;
		private UIScrollView mScroll;

		private bool mAutoFind;
		private bool mStarted;

		protected override void ClickAction() {
			if (ObservedItem == null) {
				return;
			}
			// A click cancels any drag in progress, so a click and a drag never act together.
			StopDrag();
			if (selectedSlot == null && !ObservedItem.IsEmpty) {
				// just first click
				selectedSlot = this;
				ToggleSelectionSprite(true);
			}
			else if (selectedSlot != null) {
				// next click
				if (selectedSlot == this) {
					// if the same slot, clear current selection
					ClearCurrentSelection();
				}
				else if (ObservedItem.IsEmpty || ObservedItem.artikul == selectedSlot.ObservedItem.artikul) {
					// if artikuls are equal move one directly to here (multiple slot)
					MoveSlot(selectedSlot, this, 1);
				}
				else {
					// or just move current selection to here
					ClearCurrentSelection();
					// Order matters: the old slot's sprite was switched off while selectedSlot
					// still pointed to it.
					selectedSlot = this;
					ToggleSelectionSprite(true);
				}

				// if we have selected slot, but it is empty - clear all selection (can happen only in backpack, with crafted items) 
				if (selectedSlot != null && selectedSlot.ObservedItem.IsEmpty) {
					ClearCurrentSelection();
				}
			}
		}

		public static void ClearCurrentSelection() {
			ToggleSelectionSprite(false);
			selectedSlot = null;
		}

		/// <summary>
		/// Acts on whatever selectedSlot holds. When turning on, set selectedSlot first; when
		/// turning off, call this before clearing it. The description is shown when on and cleared
		/// when off.
		/// </summary>
		private static void ToggleSelectionSprite(bool isOn) {
			if (selectedSlot != null) {
				selectedSlot.selectionSprite.SetActive(isOn);
				selectedSlot.UpdateItemDescription(!isOn);
			}
		}
		
		private void UpdateItemDescription(bool isEmpty) {
			if (isEmpty || ObservedItem.IsEmpty) {
				// clear description set
				SlotController.UpdateSelectedItemDescription(0);
			}
			else {
				SlotController.UpdateSelectedItemDescription(ObservedItem.artikul);
			}
		}

		public override void UpdateSlotView() {
			slotController.FillSlotView(slotID);
		}

		protected override void DragAction(Vector2 delta) {
			if (ObservedItem == null) {
				return;
			}
			// can drag only empty slots
			if (ObservedItem.IsEmpty) {
				// Do nothing if this object is disabled
				if (scrollView && NGUITools.GetActive(this)) {
					scrollView.Drag();
				}
			}
			else {
				// A non-empty slot starts an item drag and drops any selection first, so selecting
				// and dragging never overlap.
				ClearCurrentSelection();
				base.DragAction(delta);
			}
		}

		/// <summary>
		/// Auto-find the scroll value by anchoring to the scroll view.
		/// </summary>
		private void OnEnable() {
			mTrans = transform;

			// Early setup -- if the scroll view is assigned (via a prefab, for example), we want to setup the callbacks first.
			if (mStarted) {
				// Runs only after Start. On the first enable, Start does the lookup itself,
				// because OnEnable runs before Start.
				if (mAutoFind || mScroll == null) {
					FindScrollView();
				}
			}
		}

		/// <summary>
		/// Find the scroll view, if any.
		/// </summary>

		private void Start() {
			mStarted = true;
			FindScrollView();
		}

		/// <summary>
		/// Find the scroll view, if we aren't using one already.
		/// </summary>

		private void FindScrollView() {
			// Try to find the scroll view
			var view = NGUITools.FindInParents<UIScrollView>(mTrans);

			// Adopt the parent view when none is assigned, or when the current one was auto-found
			// and the parent changed. An assigned view that matches the parent is also marked
			// auto-found.
			if (scrollView == null || (mAutoFind && view != scrollView)) {
				scrollView = view;
				mAutoFind = true;
			}
			else if (scrollView == view) {
				mAutoFind = true;
			}

			mScroll = scrollView;
		}

		/// <summary>
		/// Release the scroll view when disabled.
		/// </summary>
		private void OnDisable() {
			if (mScroll != null) {
				// Release the press so the view is not left mid-drag when this slot is disabled.
				mScroll.Press(false);
				mScroll = null;
			}
		}

		/// <summary>
		/// Set the scroll value when pressed.
		/// </summary>
		/// <param name="pressed"> 'true' if pressed.</param>
		private void OnPress(bool pressed) {
			if (mAutoFind && mScroll != scrollView) {
				mScroll = scrollView;
				mAutoFind = false;
			}
			if (scrollView && enabled && NGUITools.GetActive(gameObject)) {
				scrollView.Press(pressed);

				// On release, find the parent view again in case the slot moved during the press.
				if (!pressed && mAutoFind) {
					scrollView = NGUITools.FindInParents<UIScrollView>(mTrans);
					mScroll = scrollView;
				}
			}
		}

		/// <summary>
		/// If the object should support the scroll wheel, do it.
		/// </summary>
		private void OnScroll(float delta) {
			if (scrollView && NGUITools.GetActive(this)) {
				scrollView.Scroll(delta);
			}
		}
	}
}
