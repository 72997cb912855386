/*
 * Shows a chest being opened and then its rewards. The hierarchy component holds the prefab's
 * widgets. The window builds the prefab once in its constructor and subscribes to the HUD's
 * bonus-chest event. OpenWindow must come first: it stores the chest, clears old reward rows,
 * moves the chest model in and shows the window. Only a visible window turns a later reward list
 * into rows, one per bonus.
 */
using System.Collections.Generic;
using EvriNex.Content;
using SolleTo.Infrastructure;
using UnityEngine;

namespace EvriNex.Chests
{
    /// <summary>
    /// The "UISelectedChestWindow" prefab: the chest's name and model, and a row for each reward.
    /// </summary>
    public class SelectedChestWindowHierarchy : MonoBehaviour
    {
        public UILabel titleLabel;
        public UIWidget modelHolder;
        public UIGrid rewardsGrid;
        /// <summary>
        /// The template row, kept inactive and cloned once per reward.
        /// </summary>
        public SelectedChestRewardItemHierarchy rewardItem;
        public UIButton okButton;
    }

    /// <summary>
    /// A chest being opened, then the rewards that the server's answer brings.
    /// </summary>
    public class SelectedChestWindow : GameWindow
    {
        private readonly GameEngineHudBroadcaster hudBroadcaster_;
        private readonly SelectedChestWindowHierarchy hierarchy_;
        /// <summary>
        /// The cloned rows this window owns, so that the next OpenWindow can destroy them.
        /// </summary>
        private readonly List<GameObject> rows_ = new List<GameObject>();

        public SelectedChestWindow()
        {
            SingletonManager.Get(out hudBroadcaster_);
            hudBroadcaster_.OnBonusChestRecived += HandleBonusChestRecived;
            hierarchy_ = prefabsManager.InstantiateNGUIIn<SelectedChestWindowHierarchy>(PrefabNamesNGUI.UISelectedChestWindow, nguiManager.UiRoot.gameObject);
            // Hides the template so that only its clones show in the grid.
            hierarchy_.rewardItem.gameObject.SetActive(false);
            // The window is open when OK is pressed, so the toggle closes it.
            ButtonSet.Up(hierarchy_.okButton, () => windowsManager.ToggleWindow(this), ButtonSetGroup.InWindow);
            SetContent(hierarchy_.transform);
        }

        public RewardChest Chest { get; private set; }

        public void OpenWindow(RewardChest chest)
        {
            Chest = chest;
            hierarchy_.titleLabel.text = chest.itemName;
            // Without this, the rows of the previous chest would stay beside the new ones.
            foreach (GameObject row in rows_)
                Object.Destroy(row);
            rows_.Clear();
            if (chest.view != null)
                chest.view.SetParent(hierarchy_.modelHolder.transform, true, true);
            // This toggles only when the window is hidden, since toggling an open window would
            // close it.
            if (!Visible)
                windowsManager.ToggleWindow(this);
        }

        private void HandleBonusChestRecived(List<BonusItem> bonusItems)
        {
            // Rewards that arrive while the window is hidden are dropped, not kept for later.
            if (!Visible)
                return;
            foreach (BonusItem bonus in bonusItems)
            {
                GameObject row = NGUITools.AddChild(hierarchy_.rewardsGrid.gameObject, hierarchy_.rewardItem.gameObject);
                // The clone copies the inactive template, so it must be switched on.
                row.SetActive(true);
                SelectedChestRewardItemHierarchy item = row.GetComponent<SelectedChestRewardItemHierarchy>();
                item.count.text = bonus.count.ToString();
                item.icon.spriteName = IconOf(bonus);
                rows_.Add(row);
            }
            // Lays the grid out once, after all rows are added.
            hierarchy_.rewardsGrid.Reposition();
        }

        /// <summary>
        /// Money shows its currency's icon (as the bank does), an item its artikul's icon, a skin
        /// its preview; other bonuses none.
        /// </summary>
        private static string IconOf(BonusItem bonus)
        {
            ArtikulsEntries artikul;
            SkinsEntries skin;
            switch (bonus.bonusItemType)
            {
                case BonusItemType.MoneyGame:
                    return "icon_money_1";
                case BonusItemType.MoneyReal:
                    return "icon_money_2";
                case BonusItemType.Artikul:
                    // An artikul not in the table gives an empty sprite name, as does a missing
                    // skin below.
                    return GameEngineContentMap.Artikuls.TryGetValue(bonus.artikulId, out artikul) ? artikul.icon : string.Empty;
                case BonusItemType.Skin:
                    return GameEngineContentMap.Skins.TryGetValue(bonus.artikulId, out skin) ? skin.preview_picture : string.Empty;
                default:
                    return string.Empty;
            }
        }

        public override void Dispose()
        {
            // Unsubscribes so the event no longer reaches a disposed window.
            hudBroadcaster_.OnBonusChestRecived -= HandleBonusChestRecived;
            base.Dispose();
        }
    }
}
