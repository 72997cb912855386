using UnityEngine;
using SolleTo.Infrastructure;
using System;
using System.Collections.Generic;

using System.Linq;
using EvriNex.Gui;
using EvriNex.Models;
using EvriNex.Managers;
using EvriNex.Player;
using EvriNex.Infrastructure;
using EvriNex.Logic;

namespace EvriNex
{
    /// <summary>
    /// Класс управляет представление контейнера слотов 
    /// <para>Отображает данные в InventoryUI</para>
    /// <para>Предоставляет интерфейс для пользовательских вызовов</para>
    /// </summary>
    public class SlotController
    {
        public static event EventHandler<MessageEventArguments> SelectedItemChanged { add { SlotManager.OnSelectedItemChanged += value; } remove { SlotManager.OnSelectedItemChanged -= value; } }

        /// <summary>
        /// Indexed by SlotData.index, so every slot's index must be unique and fall in
        /// 0..slotCount-1. An index out of range throws, and a duplicate overwrites an earlier
        /// view.
        /// </summary>
        protected InventoryUISlot[] slotsView_;

        private char storageType_;
        /// <summary>
        /// Хранитель данных для слотов
        /// </summary>
        protected SlotManager slotManager_;
        
        /// <summary>
        /// Менеджер префабов
        /// <para>Объект для загрузки префабов</para>
        /// </summary>
        protected PrefabsManagerNGUI prefabsManager_;

        /// <summary>
        /// Управляет окнами
        /// </summary>
        private WindowsManager windowsManager_;

        /// <summary>
        /// Менеджер интерфейса
        /// <para>Объект для доступа к панелям</para>
        /// </summary>
        protected NguiManager nguiManager_;
        
        /// <summary>
        /// Index of selected item in slot bar
        /// </summary>
        public int currentSelectedSlotIndex;

        /// <summary>
        /// Количество слотов в контейнере
        /// </summary>
        public int slotCount;

        /// <summary>
        /// Является ли этот слот котроллер интерфейсом игрока
        /// </summary>
        protected bool isPlayerPanel_;

        /// <summary>
        /// Allow to change selection
        /// </summary>
        private bool isLockSelect_;

        /// <summary>
        /// Builds one cell per slot of the storage and links cell and slot both ways. Each cell is
        /// registered to show in the Game HUD state.
        /// </summary>
        public SlotController(char storageType, UITable contentsTable, string uiSlotType, bool isPlayerPanel = false)
        {
            SingletonManager.Get(out HudStateSwitcher switcher);
            SingletonManager.Get(out slotManager_);
            SingletonManager.Get(out prefabsManager_);
            SingletonManager.Get(out nguiManager_);
            SingletonManager.Get(out windowsManager_);

            storageType_ = storageType;
            isPlayerPanel_ = isPlayerPanel;
            List<SlotData> slots = slotManager_.slots [storageType];
            slotCount = slots.Count;
            slotsView_ = new InventoryUISlot[slotCount];

            // Counts from 1, so the first cell's key label reads "1" and the eighth reads "8".
            int nubmerPanel = 0;
            foreach (var slot in slots)
            {
                InventoryUISlot slotView = prefabsManager_.InstantiateNGUIIn<InventoryUISlot>(uiSlotType, contentsTable.gameObject);
                nubmerPanel++;

                // Bind views <-> logic
                slotView.ObservedItem = slot;
                slotView.slotController = this;
                slotView.slotID = slot.index;
                slotsView_ [slot.index] = slotView;

                switcher.Register((int)HudState.Game, slotView);
                ButtonSet.Up(slotView.GetComponent<UISprite>(), ButtonSetGroup.Slots);

                PlayerPanelUISlot slotInstance = slotView as PlayerPanelUISlot;
                // Key labels are set only on player panel cells, and never on mobile builds.
                if (slotInstance != null && CompileConstants.MOBILE == false)
                {
                    slotInstance.bindKeyLabel.text = nubmerPanel.ToString();
                }

            }
            // Runs once, after every cell exists, so the table lays out the full set.
            contentsTable.Reposition();

            // With manual loading, the first fill is queued rather than run now, so cells stay
            // unfilled until the queue reaches it.
            if (DataStorage.manualLoadOnly)
            {
                SingletonManager.Get<QueueManager>().AddTask(UpdateView);
            }
            else
            {
                UpdateView();
            }

            // Each subscription here has a matching removal in Clear. Keep the two sets paired, or
            // the slot manager keeps calling this controller.
            if (isPlayerPanel_)
            {
                slotManager_.OnUpdatePlayerPanelSlot += UpdatePlayerPanelSlot;
                windowsManager_.AllWindowsClosed += StopAndClear;
            }
            slotManager_.OnSlotsViewUpdated += UpdateView;
        }

        /// <summary>
        /// Пустой дефолтный конструктор, нужен для контроллера крафта что бы быть в инвенторе но не загружать ничего в него
        /// </summary>
        public SlotController()
        {
            // Subscribes to refreshes but creates no cells and fetches no window manager. Only
            // members that need neither can be used after this constructor.
            SingletonManager.Get(out slotManager_);
            SingletonManager.Get(out prefabsManager_);
            SingletonManager.Get(out nguiManager_);
            slotManager_.OnSlotsViewUpdated += UpdateView;
        }

        /// <summary>
        /// Сообщает о смене выбранного предмета.
        /// </summary>
        /// <param name="artikul">Артикул.</param>
        public static void UpdateSelectedItemDescription(UInt16 artikul)
        {
            SlotManager.SelectedItemChanged(artikul);
        }

        public bool IsAnyWindowOpen()
        {
            return windowsManager_.AnyWindowIsOpen;
        }

        /// <summary>
        /// Обработчик события обновления слотов
        /// </summary>
        private void UpdateView(object sender, EventArgs e)
        {
            UpdateView();
        }

        /// <summary>
        /// Обновляет представление всех слотов контейнера
        /// </summary>
        public virtual void UpdateView()
        {
            // Every full refresh cancels any drag in progress and the backpack selection before
            // refilling.
            InventoryUISlot.StopDrag();
            BackpackUISlot.ClearCurrentSelection();

            List<SlotData> slots = slotManager_.slots [storageType_];
            foreach (var slot in slots)
            {
                // Relies on the views being created for the same slot list in the constructor.
                InventoryUISlot slotView = slotsView_ [slot.index];
                SlotLogic.FillSlotView(slotView, slot, nguiManager_);
            }
        }

        /// <summary>
        /// Обновление слота панели игрока
        /// </summary>
        private void UpdatePlayerPanelSlot(object sender, UpdatePlayerPanelSlotArgs e)
        {
            FillSlotView(e.Slot.index);
        }

        /// <summary>
        /// <para>Get Slot</para>
        /// <param name="slotId">slotIndex</param>
        /// <para>Return: >> слот под такомы индексом</para>
        /// </summary>
        public virtual SlotData GetItem(int slotId)
        {
            // Not bounds-checked; an id outside the views throws.
            return slotsView_ [slotId].ObservedItem;
        }

        /// <summary>
        /// Возвращает выделенный в этом контейнере слот или null если не найден выделенный слот
        /// </summary>
        /// <returns>The current item.</returns>
        public SlotData GetCurrentItem()
        {
            // Only the upper bound is checked: on an 8-slot container, index 8 gives null.
            if (currentSelectedSlotIndex >= slotsView_.Length)
            {
                return null;
            }

            return slotsView_ [currentSelectedSlotIndex].ObservedItem;
        }

        public T GetCurrentItemView<T>() where T : InventoryUISlot
        {
            var slotData = GetCurrentItem();
            // Gives null when the slot's view is not a T.
            return slotData.slotView as T;
        }

        /// <summary>
        /// Добавляет выделенный слот в лут игрока
        /// </summary>
        public void DropSlotToLoot(SlotData slot)
        {
            slotManager_.DropSlotToLoot(slot);
        }


        /// <summary>
        /// Свап слота.
        /// </summary>
        /// <param name="slotFrom">Slot from.</param>
        /// <param name="slotTo">Slot to.</param>
        public void SwapSlots(SlotData slotFrom, SlotData slotTo)
        {
            slotManager_.SwapSlotsContents(slotFrom, slotTo);
        }

        /// <summary>
        /// Move slot from one container to another
        /// </summary>
        /// <param name="slotFrom"></param>
        /// <param name="slotTo"></param>
        /// <param name="count">set count > 0 or will be ignored</param>
        public void MoveSlot(SlotData slotFrom, SlotData slotTo, int count)
        {
            slotManager_.MoveSlotContents(slotFrom, slotTo, count);
        }

        /// <summary>
        /// Блокировка панели
        /// </summary>
        /// <param name="isLock"></param>
        public void SetLockSelectSlot(bool isLock)
        {
            isLockSelect_ = isLock;
        }
        /// <summary>
        /// Select slot
        /// </summary>
        public void SelectSlot(SlotData slot)
        {
            // While locked, the request is dropped silently and the previous index is kept.
            if (isLockSelect_)
            {
                return;
            }

            // The index is stored before the slot manager is notified.
            currentSelectedSlotIndex = slot.index;
            slotManager_.SelectSlot(slot, false);
        }

        /// <summary>
        /// Select slot
        /// </summary>
        public void SelectSlotByIndex(int index)
        {
            if (isLockSelect_)
            {
                return;
            }

            // Indexes past the end are ignored: with 8 cells, index 8 does nothing.
            if (slotsView_.Length <= index)
            {
                return;
            }
            currentSelectedSlotIndex = index;
            slotManager_.SelectSlot(slotsView_ [index].ObservedItem, false);

            // Only player panel cells carry a selection toggle to switch on.
            PlayerPanelUISlot panelSlot = slotsView_ [index] as PlayerPanelUISlot;
            if (panelSlot != null)
            {
                panelSlot.selectionToggle.value = true;
            }
        }

        /// <summary>
        /// Если модель слота перекрашена для слота нужно это сообщить для перерисовки
        /// </summary>
        /// <param name="slotIndex">Index.</param>
        public void FillSlotView(Int32 slotIndex)
        {
            SlotLogic.FillSlotView(slotsView_ [slotIndex], slotsView_ [slotIndex].ObservedItem, nguiManager_);
            // Redraws one cell, then restores the highlight if that cell holds the slot manager's
            // selected slot.
            CheckSelectedSlot(slotsView_ [slotIndex], slotsView_ [slotIndex].ObservedItem);
        }

        private void CheckSelectedSlot(InventoryUISlot slotView, SlotData slot)
        {
            if (slot == null || slot != slotManager_.SelectedSlot)
            {
                return;
            }
            
            PlayerPanelUISlot panelSlot = slotView as PlayerPanelUISlot;
            if (panelSlot != null)
            {
                panelSlot.selectionToggle.value = true;
                // Goes through SelectSlot, so while selection is locked the index is not updated.
                SelectSlot(panelSlot.ObservedItem);
            }
        }

        /// <summary>
        /// Also runs whenever all windows close, for player panels only.
        /// </summary>
        private void StopAndClear()
        {
            InventoryUISlot.StopDrag();
            BackpackUISlot.ClearCurrentSelection();
        }


        /// <summary>
        /// Очистка представления.
        /// </summary>
        public virtual void Clear()
        {
            StopAndClear();
            if (isPlayerPanel_)
            {
                slotManager_.OnUpdatePlayerPanelSlot -= UpdatePlayerPanelSlot;
                windowsManager_.AllWindowsClosed -= StopAndClear;
            }
            slotManager_.OnSlotsViewUpdated -= UpdateView;
            // After this, any call that reads a cell throws until a new controller is built.
            slotsView_ = null;
        }

    } // public class SlotController
} // namespace EvriNex
