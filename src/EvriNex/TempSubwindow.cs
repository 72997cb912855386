/*
 * Builds a backpack-style scrolling panel under the NGUI root and fills its table with slots from
 * a SlotController created with the key 't'. The panel shows the text of any item selection
 * through the static SlotController.SelectedItemChanged event and rebuilds its slots whenever it
 * becomes visible. Clear must be called to drop that static subscription.
 */
using SolleTo.Infrastructure;
using EvriNex.Infrastructure;

namespace EvriNex
{
    public class TempSubwindow : GameSubwindow
    {
        private readonly SlotController tempSlotController_;

        public BackpackSubwindowHierarchy windowHierarchy;

        public TempSubwindow()
        {
            windowHierarchy = prefabsManager_.InstantiateNGUIIn<BackpackSubwindowHierarchy>("UIBackpackSubwindow", nguiManager_.UiRoot.gameObject);
            container = windowHierarchy.gameObject;

            tempSlotController_ = new SlotController('t', windowHierarchy.ContentsTable, "UIInventorySlot", false);

            SlotController.SelectedItemChanged += OnSelectedItemChanged;
            UpdateView();

            ViewChanged += HandleViewChanged;
        }

        private void OnSelectedItemChanged(object sender, MessageEventArguments e)
        {
            windowHierarchy.DescriptionLabel.text = e.Message;
        }

        private void HandleViewChanged(object sender, BoolEventArguments e)
        {
            if (!Visible)
                return;

            UpdateView();
        }

        public void UpdateView()
        {
            // The scroll view is reset before the slots are rebuilt and again after the table
            // repositions them, so the view starts from the new content bounds.
            windowHierarchy.ScrollView.ResetPosition();
            tempSlotController_.UpdateView();
            windowHierarchy.ContentsTable.Reposition();
            windowHierarchy.ScrollView.ResetPosition();
        }

        public override void Clear()
        {
            // The event is static, so without this line it would keep this subwindow reachable and
            // writing to its label after teardown.
            SlotController.SelectedItemChanged -= OnSelectedItemChanged;
            tempSlotController_.Clear();
        }
    }
}
