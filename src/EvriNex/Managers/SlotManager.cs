/*
 * Keeps the player's item slots, grouped by a one-character slot-type code, and tracks the
 * selected slot and the one selected before it. Once data is loaded, slots are set up through
 * SlotLogic and a default weapon slot is chosen; the player's death re-runs that choice while an
 * aid kit is held. Adding, moving, swapping, dropping and wear updates change slot contents
 * through SlotLogic and then raise events so views and other listeners can follow. Every change of
 * selection goes through SelectSlot, which shifts the current slot into PrevSelectedSlot and
 * raises OnActiveSlotChanged. Artikul records in GameEngineContentMap.Artikuls decide the slot
 * categories, stack limits and storage targets.
 */
using System;
using System.Collections.Generic;
using SolleTo.Infrastructure;
using EvriNex.Content;
using EvriNex.Logic;
using EvriNex.Models;
using EvriNex.Player;
using Extensions;
using JetBrains.Annotations;
using RemoteData.Lua;
using UnityEngine;

namespace EvriNex.Managers
{
    public class SlotManager : PermanentSingleton
    {
        public event EventHandler<ArtikulSlotTypeArgs> OnSlotMovedToOtherTab;

        public event EventHandler<SlotSwapArgs> SlotContentsSwapped;

        public event EventHandler<SlotMoveArgs> SlotContentsMoved;

        public event EventHandler<CraftSlotAddRemoveArgs> CraftSlotAdded;
        public event EventHandler<CraftSlotAddRemoveArgs> CraftSlotDeleted;

        public event EventHandler<DropItemToLootArgs> OnDropItemToLoot;

        public event Action OnActiveSlotChanged;

        public static event EventHandler<MessageEventArguments> OnSelectedItemChanged;

        public event EventHandler<UpdatePlayerPanelSlotArgs> OnUpdatePlayerPanelSlot;
        public event EventHandler<UpdatePlayerPanelSlotArgs> OnUpdatePlayerPanelSlotBeforeClear;

        public event EventHandler<EventArgs> OnSlotsViewUpdated;

        public event Action<int> OnActiveKitChanged;

        public event Action OnPlayerSlotsSynchronized;

        /// <summary>
        /// Keyed by slot-type code; a slot's name starts with that same code, which
        /// UpdatePlayerPanelSlot relies on when it checks name[0]. SlotLogic.InitSlots fills it.
        /// Several methods index slots[(char)SlotType.PLAYER] directly, so they need that key to
        /// exist.
        /// </summary>
        public readonly Dictionary<char, List<SlotData>> slots = new Dictionary<char, List<SlotData>>();

        public SlotData SelectedSlot { get; private set; }
        public SlotData PrevSelectedSlot { get; private set; }

        private MyPlayerManager myPlayerManager_;

        /// <summary>
        /// Artikul held by the slot at its last selection. SelectSlot compares against it to notice
        /// a slot object whose contents changed in place. It starts at -1, which no ushort artikul
        /// equals, so the first comparison always counts as a change.
        /// </summary>
        private int previousSelectedArtikul_ = -1;

        private List<SlotKitData> _slotsKits = new List<SlotKitData>();
        public List<SlotKitData> SlotsKits { get { return _slotsKits; } }

        /// <summary>
        /// This overload and the next take message types from different namespaces, and both parse
        /// into the same _slotsKits list.
        /// </summary>
        public void ParseSlotsKits(SlotKitMessage[] slotKits)
        {
            SlotKitData.ParseFromSocket(_slotsKits, slotKits);
        }

        public void ParseSlotsKits(RemoteData.Socket.SlotKitMessage[] slotKits)
        {
            SlotKitData.ParseFromSocket(_slotsKits, slotKits);
        }

        /// <summary>
        /// InitSlots has to run before SelectFirstSlot, because SelectFirstSlot reads
        /// slots[PLAYER]. A default is chosen only when nothing is selected yet.
        /// </summary>
        public override void OnDataLoaded()
        {
            if (SingletonManager.TryGet(out myPlayerManager_))
            {
                myPlayerManager_.model.Died += HandlePlayerDeath;
            }

            SlotLogic.InitSlots(slots);

            if (SelectedSlot == null)
                SelectFirstSlot(true);
        }

        /// <summary>
        /// Force-reselects a default weapon only when the selected slot holds an artikul whose slot
        /// type is AID_KIT. Unknown artikuls leave the selection unchanged.
        /// </summary>
        void HandlePlayerDeath()
        {
            ArtikulsEntries artikulData;
            if (GameEngineContentMap.Artikuls.TryGetValue((int)SelectedSlot.artikul, out artikulData))
            {
                if (artikulData.artikul_slot_type == (int)ArtikulSlotType.AID_KIT)
                    SelectFirstSlot(true);
            }
        }

        /// <summary>
        /// Without isForce, a current selection holding an automatic, sniper or melee item is kept.
        /// Otherwise the priority array is the outer loop and the player slots the inner one. If
        /// melee sits at index 0 and a sniper at index 2, the sniper wins because SNIPER comes
        /// before MELEE. When nothing matches, player slot 0 is selected even if it is empty, and
        /// UpdateSlotsView is not called on that path.
        /// </summary>
        public void SelectFirstSlot(bool isForce)
        {
            List<SlotData> slotsByType = slots[(char)SlotType.PLAYER];

            // With no player slots the method returns early, so SelectedSlot keeps its old value,
            // which may be null.
            if (slotsByType == null || slotsByType.Count == 0)
                return;

            var artikulSlotPriority = new[]
            {
                ArtikulSlotType.AUTOMATIC,
                ArtikulSlotType.SNIPER,
                ArtikulSlotType.MELEE
            };

            ArtikulsEntries artikulData;

            if (!isForce && SelectedSlot != null && !SelectedSlot.IsEmpty && GameEngineContentMap.Artikuls.TryGetValue((int)SelectedSlot.artikul, out artikulData))
            {
                if (Array.Exists(artikulSlotPriority, x => (int)x == artikulData.artikul_slot_type))
                {
                    return;
                }
            }

            foreach (ArtikulSlotType slotType in artikulSlotPriority)
            {
                for (int i = 0; i < slotsByType.Count; i++)
                {
                    SlotData slot = slotsByType[i];

                    if (slot.IsEmpty)
                        continue;

                    if (!GameEngineContentMap.Artikuls.TryGetValue((int)slot.artikul, out artikulData))
                        continue;

                    if (artikulData.artikul_slot_type == (int)slotType)
                    {
                        SelectSlot(slot, isForce);
                        UpdateSlotsView();
                        return;
                    }
                }
            }

            SelectSlot(slots[(char)SlotType.PLAYER][0], isForce);
        }

        public void UpdateSlotsView()
        {
            if (OnSlotsViewUpdated != null)
                OnSlotsViewUpdated(this, new EventArgs());
        }

        /// <summary>
        /// Acts only on slots whose name starts with the PLAYER code. The selected slot, matched by
        /// name, is reselected so SelectSlot can notice a changed artikul. That reselect sits
        /// inside the subscriber check, so it happens only when something listens to
        /// OnUpdatePlayerPanelSlot.
        /// </summary>
        public void UpdatePlayerPanelSlot(SlotData slot)
        {
            if (slot.name[0] == (char)SlotType.PLAYER)
            {
                if (OnUpdatePlayerPanelSlot != null)
                {
                    OnUpdatePlayerPanelSlot(this, new UpdatePlayerPanelSlotArgs(slot));
                    if (SelectedSlot != null && SelectedSlot.name == slot.name)
                        ReselectSlot();
                }
            }
        }

        /// <summary>
        /// Same PLAYER-name filter as UpdatePlayerPanelSlot. It only raises the event and never
        /// reselects.
        /// </summary>
        public void UpdatePlayerPanelSlotBeforeClear(SlotData slot)
        {
            if (slot.name[0] == (char)SlotType.PLAYER)
            {
                if (OnUpdatePlayerPanelSlotBeforeClear != null)
                {
                    OnUpdatePlayerPanelSlotBeforeClear(this, new UpdatePlayerPanelSlotArgs(slot));
                }
            }
        }

        /// <summary>
        /// Non-forced, so the active slot counts as changed only if the slot's artikul differs from
        /// previousSelectedArtikul_.
        /// </summary>
        public void ReselectSlot()
        {
            SelectSlot(SelectedSlot, false);
        }

        public bool IsCurrentSlotPistol
        {
            get
            {
                return GetSlotTypeBySlotData(SelectedSlot) == ArtikulSlotType.PISTOL;
            }
        }

        [CanBeNull]
        private ArtikulSlotType GetSlotTypeBySlotData(SlotData slotData)
        {
            ArtikulsEntries artikulData = null;
            GameEngineContentMap.Artikuls.TryGetValue((int)slotData.artikul, out artikulData);

            if (artikulData == null)
            {
                Log.Error("[SlotManager::GetSlotTypeBySlotData] Artikul data is null");
                return ArtikulSlotType.NONE;
            }

            return (ArtikulSlotType)artikulData.artikul_slot_type;
        }

        [UsedImplicitly]
        public bool SelectPrevSlot()
        {
            if (PrevSelectedSlot == null)
            {
                Log.Error("[SlotManager::SelectPreviousSlot] Cant select previous slot because of null");
                return false;
            }

            bool isGrenadeSlot = GetSlotTypeBySlotData(PrevSelectedSlot) == ArtikulSlotType.GRENADE;
            bool isAidKitSlot = GetSlotTypeBySlotData(PrevSelectedSlot) == ArtikulSlotType.AID_KIT;
            bool isPistolSlot = GetSlotTypeBySlotData(PrevSelectedSlot) == ArtikulSlotType.PISTOL;

            if (isAidKitSlot || isGrenadeSlot || isPistolSlot)
            {
                if (isAidKitSlot)
                    Log.Error("[SlotManager::SelectPreviousSlot] Previous slot is aid");
                if (isGrenadeSlot)
                    Log.Error("[SlotManager::SelectPreviousSlot] Previous slot is grenade");
                if (isPistolSlot)
                    Log.Error("[SlotManager::SelectPreviousSlot] Previous slot is pistol");
                return false;
            }

            SelectSlot(PrevSelectedSlot, true);
            return true;
        }

        /// <summary>
        /// A new selection is taken when nothing is selected yet, when isForce is set, or when the
        /// name, the artikul, or the artikul recorded at the last selection differs. For example,
        /// if the selected slot held artikul 5 and now holds 7 in place, ReselectSlot passes the
        /// same object; name and artikul match, but 5 != 7, so the event fires.
        /// </summary>
        public void SelectSlot(SlotData slot, bool isForce)
        {
            if (SelectedSlot == null ||
                isForce ||
                SelectedSlot.name != slot.name ||
                SelectedSlot.artikul != slot.artikul ||
                previousSelectedArtikul_ != slot.artikul)
            {
                PrevSelectedSlot = SelectedSlot;
                SelectedSlot = slot;
                previousSelectedArtikul_ = slot.artikul;
                ActiveSlotChanged();
            }
        }

        /// <summary>
        /// Static, so the sender is typeof(SlotManager). Listeners get the artikul's title, and
        /// nothing is raised for an artikul missing from the content map.
        /// </summary>
        public static void SelectedItemChanged(ushort artikul)
        {
            ArtikulsEntries artikulEntry;
            if (GameEngineContentMap.Artikuls.TryGetValue(artikul, out artikulEntry))
            {
                if (OnSelectedItemChanged != null)
                    OnSelectedItemChanged(typeof(SlotManager), new MessageEventArguments(artikulEntry.title));
            }
        }

        public void ActiveSlotChanged()
        {
            if (OnActiveSlotChanged != null)
                OnActiveSlotChanged();
        }

        public bool TryAddToPanelOrBackpack(SlotData source, out SlotData result)
        {
            // Forwards the source slot's artikul, count, temp flag and wear, and leaves selectSlot
            // at its default of true.
            return TryAddToPanelOrBackpack(source.artikul, (int)source.count, out result, source.isTemp, source.wear);
        }

        /// <summary>
        /// On success the found slot's count becomes its existing count plus count. A player slot
        /// is selected when selectSlot is set and the item is a grenade or the slot is already the
        /// selected one (matched by name). On failure, slot is set to a new empty SlotData rather
        /// than null.
        /// </summary>
        public bool TryAddToPanelOrBackpack(ushort articulId, int count, out SlotData slot, bool isTemp = true, int wear = 0, bool selectSlot = true)
        {
            if (GetFirstAvailableSlot(articulId, count, isTemp, out slot))
            {
                SlotLogic.SetSlot(slot, articulId, slot.count + count, wear, isTemp);
                if (slot.slotType == (char)SlotType.PLAYER)
                {
                    ArtikulsEntries artikulEntry;
                    if (selectSlot && GameEngineContentMap.Artikuls.TryGetValue((int)articulId, out artikulEntry))
                    {
                        if (artikulEntry.type_id == (int)ArtikulType.GRENADE
                            || SelectedSlot.name == slot.name) {
                            SelectSlot(slot, false);
                        }
                    }
                }
                UpdatePlayerPanelSlot(slot);
                return true;
            }
            slot = new SlotData();
            return false;
        }

        /// <summary>
        /// Sets an absolute count and wear, with isTemp always false. For the selected slot
        /// (matched by name), OnActiveSlotChanged fires only if the artikul changed, then the panel
        /// refreshes. Any other slot only triggers a general view refresh.
        /// </summary>
        public void UpdateSlotWear(string slotName, ushort artikul, int count, int wear = 0)
        {
            bool changedArticul = false;

            SlotData slot;
            if (SlotLogic.GetSlotByName(slots, slotName, out slot))
            {
                if (artikul != slot.artikul)
                    changedArticul = true;

                SlotLogic.SetSlot(slot, artikul, count, wear, false);

                if (SelectedSlot.name == slot.name)
                {
                    if (changedArticul)
                        ActiveSlotChanged();
                    UpdatePlayerPanelSlot(SelectedSlot);
                }
                else
                {
                    UpdateSlotsView();
                }
            }
        }

        /// <summary>
        /// A slot whose wear is critical is cleared and reported as changed before the panel
        /// refresh, so listeners see the emptied slot.
        /// </summary>
        public void UpdateSelectedSlotWear()
        {
            if (SlotLogic.CheckIfWearCritical(SelectedSlot))
            {
                SlotLogic.ClearSlot(SelectedSlot);
                ActiveSlotChanged();
            }
            UpdatePlayerPanelSlot(SelectedSlot);
        }

        public void ResetAllSlotsAmmo()
        {
            SlotLogic.ResetAllSlotsAmmo(slots);
        }

        /// <summary>
        /// The global forbidDropToLoot flag blocks the drop entirely. Otherwise the event arguments
        /// take artikul, count, wear and temp flag before ClearSlot runs, with a zero position
        /// vector.
        /// </summary>
        public void DropSlotToLoot(SlotData slot)
        {
            if (DataStorage.forbidDropToLoot)
                return;

            if (OnDropItemToLoot != null)
                OnDropItemToLoot(this, new DropItemToLootArgs(slot.artikul, slot.count, new Vector3(), slot.name, true, false, slot.wear, slot.isTemp));
            SlotLogic.ClearSlot(slot);
        }

        /// <summary>
        /// The outcome comes from SlotLogic.CanMoveSwapSlot. Only Move is acted on here, and a Swap
        /// result does nothing. MoveSlot receives the remainder that SlotLogic returns, not the
        /// requested count. ErrorSlotType instead reports the source item's storage type through
        /// OnSlotMovedToOtherTab.
        /// </summary>
        public void MoveSlotContents(SlotData slotA, SlotData slotB, int count)
        {
            int remainder;
            MoveSwapError moveError = SlotLogic.CanMoveSwapSlot(slotA, slotB, count, out remainder);

            if (moveError == MoveSwapError.Move)
                MoveSlot(slotA, slotB, remainder);

            if (moveError == MoveSwapError.ErrorSlotType)
            {
                var storageType = SlotLogic.GetArtikulStorageType(slotA.artikul, slotA.isTemp);
                if (OnSlotMovedToOtherTab != null)
                    OnSlotMovedToOtherTab(this, new ArtikulSlotTypeArgs(storageType, 0));
            }
        }

        /// <summary>
        /// Like MoveSlotContents, but it asks to move the source's whole count and also carries out
        /// a Swap result.
        /// </summary>
        public void SwapSlotsContents(SlotData slotA, SlotData slotB)
        {
            int remainder;
            MoveSwapError moveError = SlotLogic.CanMoveSwapSlot(slotA, slotB, slotA.count, out remainder);

            if (moveError == MoveSwapError.Move)
                MoveSlot(slotA, slotB, remainder);

            if (moveError == MoveSwapError.Swap)
                SwapSlots(slotA, slotB);

            if (moveError == MoveSwapError.ErrorSlotType)
            {
                var storageType = SlotLogic.GetArtikulStorageType(slotA.artikul, slotA.isTemp);
                if (OnSlotMovedToOtherTab != null)
                    OnSlotMovedToOtherTab(this, new ArtikulSlotTypeArgs(storageType, 0));
            }
        }

        public void ClearTempSlots()
        {
            SlotLogic.ClearTempSlots(slots);
        }

        /// <summary>
        /// After SlotLogic.MoveSlots, the event's artikul comes from slotA unless slotA now reads
        /// 0; then slotB's is used, as when the whole stack moved to an empty destination.
        /// </summary>
        private void MoveSlot(SlotData slotA, SlotData slotB, int count)
        {
            Log.Info("Move {0} items from slot {1} with item {2}({3}) to slot {4} with item {5}({6})",
                count,
                slotA.name, slotA.artikul, slotA.count,
                slotB.name, slotB.artikul, slotB.count);

            SlotLogic.MoveSlots(slotA, slotB, count);
            if (SlotContentsMoved != null)
            {
                ushort articulId = slotA.artikul != 0 ? slotA.artikul : slotB.artikul;
                SlotContentsMoved(this, new SlotMoveArgs(slotA.name, slotB.name, articulId, count));
            }
        }

        /// <summary>
        /// The event fires before SlotLogic.SwapSlots, so handlers still see the slots' pre-swap
        /// contents.
        /// </summary>
        private void SwapSlots(SlotData slotA, SlotData slotB)
        {
            Log.Info("Swap from slot {0} with item {1}({2}) to slot {3} with item {4}({5})",
                slotA.name, slotA.artikul, slotA.count,
                slotB.name, slotB.artikul, slotB.count);

            if (SlotContentsSwapped != null)
                SlotContentsSwapped(this, new SlotSwapArgs(slotA.name, slotB.name));

            SlotLogic.SwapSlots(slotA, slotB);
        }

        /// <summary>
        /// Adds up the counts of this artikul across every slot list and returns true as soon as
        /// the sum reaches count. A count of zero or less returns true on the first slot looked at,
        /// and with no slots at all the result is false.
        /// </summary>
        internal bool CheckArticul(ushort articulId, int count)
        {
            int sum = 0;

            foreach (List<SlotData> playerSlots in slots.Values)
            {
                foreach (SlotData playerSlot in playerSlots)
                {
                    if (playerSlot.artikul == articulId)
                        sum += playerSlot.count;

                    if (sum >= count)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns false with a null slot for an unknown artikul or a count above stack_size. The
        /// storage type picks an ordered list of slot-type codes, and any other storage type leaves
        /// the list empty, so the result is false. Within each list, the first slot that is empty
        /// or holds the same artikul with room wins, so an empty slot can come before a matching
        /// stack further down.
        /// </summary>
        public bool GetFirstAvailableSlot(ushort articulId, int count, bool isTemp, out SlotData slot)
        {
            ArtikulsEntries artikulData;
            if (GameEngineContentMap.Artikuls.TryGetValue((int)articulId, out artikulData))
            {
                int maxCount = artikulData.stack_size;

                if (count > maxCount)
                {
                    slot = null;
                    return false;
                }

                var storageType = SlotLogic.GetArtikulStorageType(artikulData, isTemp);
                var slotType = SlotLogic.GetArtikulSlotType(artikulData);

                char[] checkPriority = { };
                switch (storageType)
                {
                    case ArtikulStorageType.Weapon:
                        checkPriority = new[] {(char)SlotType.PLAYER, (char)SlotType.WEAPON};
                        break;
                    case ArtikulStorageType.Resource:
                        checkPriority = new[] {(char)SlotType.PLAYER, (char)SlotType.BACKPACK, (char)SlotType.RESOURCE_COUNTER};
                        break;
                    case ArtikulStorageType.Temp:
                        checkPriority = new[] {(char)SlotType.PLAYER, (char)SlotType.TEMP};
                        break;
                }

                foreach (char slotCode in checkPriority)
                {

                    // Player slots are narrowed to the one named by the code plus the slot type
                    // minus one; for slot type 3 that is the code followed by 2. Other codes use
                    // no filter.
                    string slotNameFilter = slotCode == (char) SlotType.PLAYER ?  $"{slotCode}{(int)slotType-1}" : null;
                    foreach (SlotData playerSlot in slots[slotCode])
                    {
                        if (!String.IsNullOrEmpty(slotNameFilter) && slotNameFilter != playerSlot.name)
                            continue;

                        if (playerSlot.artikul == articulId)
                        {
                            var newCount = playerSlot.count + count;
                            if (newCount <= maxCount)
                            {
                                slot = playerSlot;
                                return true;
                            }
                        }
                        else if (playerSlot.artikul == 0)
                        {
                            slot = playerSlot;
                            return true;
                        }
                    }
                }
            }

            slot = null;
            return false;
        }

        /// <summary>
        /// Unlike the public overload, this one makes two passes: it first looks for a stack of the
        /// same artikul with room, and only then takes the first empty slot.
        /// </summary>
        private bool GetFirstAvailableSlot(char slotCode, ushort artikul, int count, int maxCount, out SlotData slot)
        {
            if (count > maxCount)
            {
                slot = null;
                return false;
            }

            foreach (SlotData playerSlot in slots[slotCode])
            {
                if (playerSlot.artikul == artikul)
                {
                    var newCount = playerSlot.count + count;
                    if (newCount <= maxCount)
                    {
                        slot = playerSlot;
                        return true;
                    }
                }
            }

            foreach (SlotData playerSlot in slots[slotCode])
            {
                if (playerSlot.artikul == 0)
                {
                    slot = playerSlot;
                    return true;
                }
            }
            slot = null;
            return false;
        }

        /// <summary>
        /// Clears the instance events below. It detaches the death handler only if a player manager
        /// was found and its model is still set.
        /// </summary>
        public override void Dispose()
        {
            SlotContentsSwapped = null;
            SlotContentsMoved = null;

            CraftSlotAdded = null;
            CraftSlotDeleted = null;

            OnDropItemToLoot = null;
            OnActiveSlotChanged = null;

            OnUpdatePlayerPanelSlot = null;
            OnSlotsViewUpdated = null;

            if (myPlayerManager_ != null && myPlayerManager_.model != null)
            {
                myPlayerManager_.model.Died -= HandlePlayerDeath;
            }
        }

        /// <summary>
        /// Relays the newly active kit id to listeners through the SafeInvoke extension.
        /// </summary>
        public void ActiveKitChanged(int slotKitId)
        {
            OnActiveKitChanged.SafeInvoke(slotKitId);
        }

        /// <summary>
        /// Relays, through SafeInvoke, that the player's slots have been synchronized.
        /// </summary>
        public void PlayerSlotsSynchronized()
        {
            OnPlayerSlotsSynchronized.SafeInvoke();
        }
    }
}
