/*
 * A quick-bar slot that selects its item on click and shows ammo as loaded/reserve, bold black
 * when selected and plain white otherwise.
 */
using UnityEngine;

namespace EvriNex {
	public class PlayerPanelUISlot : BackpackUISlot {
		public UIToggle selectionToggle;
		public UILabel bindKeyLabel;
		public UILabel ammoLabel;

		protected override void ClickAction() {
			if (slotController.IsAnyWindowOpen()) {
				// in case we at any window - we need to update the whole slot
				base.ClickAction();
			}
			
			// The previously shown panel slot gets its label unbolded before this one is selected
			// and bolded.
			var currentSlot = slotController.GetCurrentItemView<PlayerPanelUISlot>();
			if (currentSlot != null) {
				UpdateAmmo(false, currentSlot);
			}
			slotController.SelectSlot(ObservedItem);
			UpdateAmmo(true);
		}

		public override void UpdateSlotView() {
			base.UpdateSlotView();
			// Boldness follows the selection toggle.
			UpdateAmmo(selectionToggle.value);
		}

		private void UpdateAmmo(bool isBold, PlayerPanelUISlot slotView = null) {
			// For example, ammo 7 and allAmmo 30 give "7/30"; empty or non-reloadable items give
			// empty text, still wrapped in bold tags when bold.
			var data = slotView != null ? slotView.ObservedItem : ObservedItem;
			var ammoText = string.Empty;
			if (!data.IsEmpty && data.isAvailableRealoadAmmo) {
				ammoText = data.ammo + "/" + data.allAmmo;
			}
			if (isBold) {
				ammoText = "[b]" + ammoText + "[/b]";
			}
			var label = slotView == null ? ammoLabel : slotView.ammoLabel;
			label.text = ammoText;
			label.color = isBold ? Color.black : Color.white;
		}
	}
}
