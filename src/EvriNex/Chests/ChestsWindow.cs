using System.Collections.Generic;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using UnityEngine;

namespace EvriNex.Chests
{
    /// <summary>
    /// One reward chest slot of the chests window.
    /// </summary>
    public class ChestSlotHierarchy : MonoBehaviour
    {
        public UILabel nameLabel;
        public UILabel timeLabel;
        public UILabel buttonLabel;
        public UIButton button;
        public UIWidget modelHolder;
    }

    /// <summary>
    /// The "UIChestsWindow" prefab: the reward chest slots, the ads chest and the assassins chest.
    /// </summary>
    public class ChestsWindowHierarchy : MonoBehaviour
    {
        public UILabel titleLabel;
        public UIGrid slotsGrid;
        public ChestSlotHierarchy slotItem;

        public UILabel adsLabel;
        public UILabel adsOpenLabel;
        public UILabel adsNotAvailableLabel;
        public UILabel adsAvailableInLabel;
        public UILabel adsTimeCountLabel;
        public UIButton adsButton;
        public UIWidget adsTakeWidget;
        public UIWidget adsTimeWidget;
        public UIWidget adsModelHolder;

        public UILabel assassinsLabel;
        public UILabel assassinsOpenLabel;
        public UILabel assassinsKillsLabel;
        public UILabel assassinsKillsCountLabel;
        public UIButton assassinsButton;
        public UIWidget assassinsTakeWidget;
        public UIWidget assassinsKillsWidget;
        public UIWidget assassinsModelHolder;
        public UISlider assassinsKillsSlider;
    }

    /// <summary>
    /// The player's reward chests, a slot each: a locked chest is started, an opening one opened
    /// for its boost price, a ready one opened free. The chest models show in their slots while
    /// the window is visible, until a chest is taken out to be opened.
    /// </summary>
    public class ChestsWindow : GameWindow
    {
        protected readonly ChestsWindowHierarchy chestsHierarchy;
        protected bool showChests_;

        private readonly ChestsManager chestsManager_;
        private readonly List<ChestSlotHierarchy> slots_ = new List<ChestSlotHierarchy>();
        private UnityTimer timer_;

        public ChestsWindow()
        {
            SingletonManager.Get(out chestsManager_);
            chestsHierarchy = prefabsManager.InstantiateNGUIIn<ChestsWindowHierarchy>(PrefabNamesNGUI.UIChestsWindow, nguiManager.UiRoot.gameObject);
            chestsHierarchy.titleLabel.text = Localisations.Get(LangMap.uiChestWindowTitle);
            chestsHierarchy.slotItem.gameObject.SetActive(false);
            SetContent(chestsHierarchy.transform);
            ViewChanged += HandleViewChanged;
        }

        /// <summary>
        /// Takes the chest models out of view, while a chest is opened in the selected chest window.
        /// </summary>
        public void HideChests()
        {
            SetSlotsModels(false);
            SetChestVisible(false);
            showChests_ = false;
        }

        /// <summary>
        /// A slot for each of the manager's chests.
        /// </summary>
        public void FillRewardChestSlots()
        {
            foreach (ChestSlotHierarchy slot in slots_)
                Object.Destroy(slot.gameObject);
            slots_.Clear();
            foreach (RewardChest chest in chestsManager_.RewardChests)
            {
                GameObject row = NGUITools.AddChild(chestsHierarchy.slotsGrid.gameObject, chestsHierarchy.slotItem.gameObject);
                row.SetActive(true);
                ChestSlotHierarchy slot = row.GetComponent<ChestSlotHierarchy>();
                RewardChest slotChest = chest;
                slot.button.Up(() => HandleSlotClick(slotChest), ButtonSetGroup.InWindow);
                slots_.Add(slot);
            }
            chestsHierarchy.slotsGrid.Reposition();
            UpdateRewardChests();
            if (Visible)
                SetSlotsModels(true);
        }

        /// <summary>
        /// Each slot's name, time left and action after its chest's state.
        /// </summary>
        public void UpdateRewardChests()
        {
            List<RewardChest> chests = chestsManager_.RewardChests;
            for (int i = 0; i < slots_.Count && i < chests.Count; i++)
            {
                RewardChest chest = chests[i];
                ChestSlotHierarchy slot = slots_[i];
                slot.nameLabel.text = chest.itemName;
                switch (chest.state)
                {
                    case RewardChestState.Locked:
                        slot.timeLabel.text = chest.timeToOpen.ToTimerCounter();
                        slot.buttonLabel.text = Localisations.Get(LangMap.uiTapToUnlock);
                        break;
                    case RewardChestState.Opening:
                        slot.timeLabel.text = chestsManager_.GetTimeLeft(chest).ToTimerCounter();
                        slot.buttonLabel.text = Localisations.Get(LangMap.uiOpenNow) + " " + chest.boostPrice;
                        break;
                    default:
                        slot.timeLabel.text = string.Empty;
                        slot.buttonLabel.text = Localisations.Get(LangMap.uiOpen);
                        break;
                }
            }
        }

        /// <summary>
        /// Switches the cameras of the reward chests' views.
        /// </summary>
        public virtual void SetChestVisible(bool visible)
        {
            foreach (RewardChest chest in chestsManager_.RewardChests)
            {
                if (chest.view != null)
                    chest.view.hierarchy.chestCamera.gameObject.SetActive(visible);
            }
        }

        /// <summary>
        /// Shows the reward chests' models, each in its slot, or hides them.
        /// </summary>
        public virtual void SetSlotsModels(bool isActive)
        {
            List<RewardChest> chests = chestsManager_.RewardChests;
            for (int i = 0; i < chests.Count; i++)
            {
                RewardChest chest = chests[i];
                if (chest.modelInstance != null)
                    chest.modelInstance.SetActive(isActive);
                if (chest.view == null)
                    continue;
                if (isActive && i < slots_.Count)
                    chest.view.SetParent(slots_[i].modelHolder.transform, true, true);
                chest.view.hierarchy.chestCamera.gameObject.SetActive(isActive);
                chest.view.Update();
            }
        }

        private void HandleSlotClick(RewardChest chest)
        {
            if (chest.state == RewardChestState.Locked)
                chestsManager_.StartChest(chest);
            else
                chestsManager_.OpenChest(chest);
            UpdateRewardChests();
        }

        private void HandleViewChanged(object sender, BoolEventArguments e)
        {
            if (e.Value)
            {
                showChests_ = true;
                UpdateRewardChests();
                SetChestVisible(true);
                SetSlotsModels(true);
                timer_ = new UnityTimer(1, false, true);
                timer_.repeat = true;
                timer_.Completeted += UpdateRewardChests;
                timer_.Start();
            }
            else
            {
                SetChestVisible(false);
                SetSlotsModels(false);
                showChests_ = false;
                if (timer_ != null)
                {
                    timer_.Stop();
                    timer_.Completeted -= UpdateRewardChests;
                    timer_ = null;
                }
            }
        }
    }
}
