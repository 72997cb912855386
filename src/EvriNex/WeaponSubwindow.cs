/*
 * Builds a backpack-style scrolling panel under the NGUI root with a localised title and fills its
 * table from a SlotController created with the key 'w'. The panel follows the same cycle as the
 * other slot subwindows: it takes the selected item's text from the static
 * SlotController.SelectedItemChanged event, rebuilds only while visible, and unsubscribes in
 * Clear.
 */
using SolleTo.Infrastructure;
using EvriNex.Infrastructure;

namespace EvriNex
{
    public class WeaponSubwindow : GameSubwindow
    {
        private readonly SlotController weaponSlotController_;

        public BackpackSubwindowHierarchy windowHierarchy;

        public WeaponSubwindow()
        {
            windowHierarchy = prefabsManager_.InstantiateNGUIIn<BackpackSubwindowHierarchy>("UIBackpackSubwindow", nguiManager_.UiRoot.gameObject);
            container = windowHierarchy.gameObject;

            weaponSlotController_ = new SlotController('w', windowHierarchy.ContentsTable, "UIInventorySlot", false);

            // The handler fires for selections in any SlotController, not only this panel's,
            // because the event is static.
            SlotController.SelectedItemChanged += OnSelectedItemChanged;
            UpdateView();

            ViewChanged += HandleViewChanged;

            windowHierarchy.BackpackTitle.text = Localisations.Get("UI_LeftSideMenu_BackPack");
        }

        private void OnSelectedItemChanged(object sender, MessageEventArguments e)
        {
            windowHierarchy.DescriptionLabel.text = e.Message;
        }

        private void HandleViewChanged(object sender, BoolEventArguments e)
        {
            // A hidden panel skips rebuilding, so its slots may be stale until it is shown again.
            if (!Visible)
                return;

            UpdateView();
        }

        public void UpdateView()
        {
            windowHierarchy.ScrollView.ResetPosition();
            weaponSlotController_.UpdateView();
            windowHierarchy.ContentsTable.Reposition();
            windowHierarchy.ScrollView.ResetPosition();
        }

        public override void Clear()
        {
            SlotController.SelectedItemChanged -= OnSelectedItemChanged;
            weaponSlotController_.Clear();
        }
    }
}
