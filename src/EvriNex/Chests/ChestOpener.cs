using EvriNex.Content;

namespace EvriNex.Chests
{
    /// <summary>
    /// Shows a chest being opened in the selected chest window, which lists its rewards when the
    /// server's answer brings them.
    /// </summary>
    public class ChestOpener : Singleton
    {
        public SelectedChestWindow selectedChestWindow;

        public override void OnDataLoaded()
        {
            selectedChestWindow = new SelectedChestWindow();
        }

        public override void Dispose()
        {
            if (selectedChestWindow != null)
                selectedChestWindow.Dispose();
        }

        /// <summary>
        /// A chest bought in the shop opens at once, without a slot.
        /// </summary>
        public void CreateAndOpenChest(ArtikulsEntries artikul)
        {
            RewardChest chest = new RewardChest();
            chest.artikulId = artikul.id;
            chest.artikul = artikul;
            chest.itemName = artikul.title;
            chest.iconPath = artikul.GetFullLargeIconPath();
            chest.state = RewardChestState.Taking;
            selectedChestWindow.OpenWindow(chest);
        }
    }
}
