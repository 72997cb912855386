/*
 * Builds and edits inventory slots kept as a dictionary from a type character ('w', 'r', 't', 'p',
 * 'c') to a list of SlotData, and draws them in UI slot views. The artikul table in
 * GameEngineContentMap drives every decision: storage type, stack size, durability and ammo.
 * SetSlot is the main write path: it fills a slot's fields by artikul type, refreshes the bound
 * view and raises AnySlotUpdated unless SupressUpdateEvents has turned that off. A caller first
 * asks CanMoveSwapSlot for a verdict and then calls MoveSlots or SwapSlots to match it; both are
 * built on ClearSlot and SetSlot. FillSlotView binds a view to a slot, so later writes through
 * SetSlot or SetSlotFullAmmo redraw it.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using EvriNex.Content;
using EvriNex.Infrastructure;
using EvriNex.Models;
using SolleTo.Utils.Unity;
using CraftyVoxelEngine;
using Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace EvriNex.Logic
{
    public static class SlotLogic
    {
        /// <summary>
        /// Raised from SetSlot with the changed slot, only while _slotUpdateEventSupressed is
        /// false; AnySlotChanged below is a separate signal with no argument that the suppression
        /// flag does not affect.
        /// </summary>
        public static event Action<SlotData> AnySlotUpdated;
        /// <summary>
        /// Starts with an empty delegate, so ReportAnySlotChanged() can invoke it without a null
        /// check even when nobody has subscribed.
        /// </summary>
        public static event Action AnySlotChanged = delegate { };
        public static event Action SlotsSwapped;
        public static event Action ActiveKitChanged;

        /// <summary>
        /// Each channel is a 0–255 byte divided by 255 to fit Unity's 0–1 Color range; for example
        /// 142/255f is about 0.557. These public static fields can be reassigned, and
        /// GetRarityColorById returns whatever they hold at the time.
        /// </summary>
        public static Color greyColor = new Color(142/255f, 142/255f, 142/255f);
        public static Color greenColor = new Color(0/255f, 161/255f, 41/255f);
        public static Color blueColor = new Color(0/255f, 160/255f, 255/255f);
        public static Color violetColor = new Color(200/255f, 0/255f, 203/255f);
        public static Color redColor = new Color(253/255f, 20/255f, 20/255f);
        public static Color orangeColor = new Color(255/255f, 111/255f, 0/255f);

        /// <summary>
        /// Set only through SupressUpdateEvents; it stays set until a caller passes false again.
        /// </summary>
        private static bool _slotUpdateEventSupressed;

        /// <summary>
        /// Replaces the list for each of the five keys with new empty slots, so any earlier
        /// SlotData objects, and the views bound to them, are no longer in the dictionary.
        /// </summary>
        public static void InitSlots(Dictionary<char, List<SlotData>> slots)
        {
            char[] slotKeys = new[] { 'w', 'r', 't', 'p', 'c' };

            // Checking for creative mode to extend belot size
            bool creativeMode = false;
            VoxelAccess voxelAccess;
            // If no VoxelAccess is registered, creativeMode stays false and the belt keeps its
            // configured size.
            if (SingletonManager.TryGet(out voxelAccess))
                creativeMode = voxelAccess.creativeMode;

            for (int slotIndex = 0; slotIndex < slotKeys.Length; slotIndex++)
            {
                char slotType = slotKeys[slotIndex];

                int slotSize = 0;
                switch (slotType)
                {
                    case 'w':
                    case 'r':
                    case 't':
                        slotSize = GameEngineContentMap.CraftSettings.slotSize;
                        break;
                    case 'p':
                        // In creative mode the 'p' list gets a fixed 12 slots in place of
                        // slotSizeBelt.
                        slotSize = creativeMode ? 12 : GameEngineContentMap.CraftSettings.slotSizeBelt;
                        break;
                    case 'c':
                        slotSize = GameEngineContentMap.CraftSettings.slotSizeWorkbenchCraft;
                        break;
                }

                List<SlotData> curList = new List<SlotData>();
                slots[slotType] = curList;

                if (slotType == 'c')
                {
                    // The craft grid is square, so its side is the integer square root of the slot
                    // count; with slotSizeWorkbenchCraft = 9 the side is 3 and the loop makes
                    // c0..c8, and c5 gets x = 2, y = 1. A count that is not a perfect square is
                    // truncated: 10 gives a side of 3 and only 9 slots.
                    int craftSqrt = (int)Math.Sqrt(slotSize);
                    int slotsCounter = 0;
                    for (int i = 0; i < craftSqrt; i++)
                    {
                        for (int j = 0; j < craftSqrt; j++)
                        {
                            SlotData curSlot = new SlotData()
                            {
                                index = slotsCounter,
                                name = 'c' + slotsCounter.ToString(),
                                slotType = 'c',
                                isCraft = true,
                                x = j,
                                y = i
                            };
                            curList.Add(curSlot);
                            slotsCounter++;
                        }
                    }
                }
                else
                {
                    for (int j = 0; j < slotSize; j++)
                    {
                        SlotData curSlot = new SlotData()
                        {
                            index = j,
                            name = (slotKeys[slotIndex]).ToString() + (j).ToString(),
                            slotType = slotKeys[slotIndex]
                        };
                        curList.Add(curSlot);
                    }
                }
            }
        }

        public static ArtikulStorageType GetArtikulStorageType(ushort artikulId, bool isTemp)
        {
            ArtikulsEntries artikul;
            GameEngineContentMap.Artikuls.TryGetValue(artikulId, out artikul);
            return GetArtikulStorageType(artikul, isTemp);
        }
        /// <summary>
        /// isTemp is checked before the entry is read, so a temp item is Temp whatever its type_id;
        /// otherwise type_id 3, 4 or 6 maps to Weapon and every other value maps to Resource.
        /// </summary>
        public static ArtikulStorageType GetArtikulStorageType(ArtikulsEntries artikul, bool isTemp)
        {
            if (isTemp)
                return ArtikulStorageType.Temp;

            switch (artikul.type_id)
            {
                case 3:
                case 4:
                case 6:
                    return ArtikulStorageType.Weapon;
                default:
                    return ArtikulStorageType.Resource;
            }
        }
        public static ArtikulSlotType GetArtikulSlotType(ArtikulsEntries artikul)
        {
            return (ArtikulSlotType)artikul.artikul_slot_type;
        }

        /// <summary>
        /// Decides which slot lists accept an item: Weapon goes to 'w' or 'p', Resource to 'r', 'c'
        /// or 'p', Temp to 't' or 'p'. An id missing from the artikul table matches no slot.
        /// </summary>
        private static bool IsArtikulMatchesSlot(ushort artikulId, bool isTemp, SlotData slot)
        {
            ArtikulsEntries artikul;
            if (!GameEngineContentMap.Artikuls.TryGetValue(artikulId, out artikul))
                return false;

            switch (GetArtikulStorageType(artikul, isTemp))
            {
                case ArtikulStorageType.Weapon:
                    return slot.slotType == 'w' || slot.slotType == 'p';
                case ArtikulStorageType.Resource:
                    return slot.slotType == 'r' || slot.slotType == 'c' || slot.slotType == 'p';
                case ArtikulStorageType.Temp:
                    return slot.slotType == 't' || slot.slotType == 'p';
            }

            return false;
        }
        /// <summary>
        /// The verdict is one of Error, ErrorSlotType, Move or Swap. For Move, newCount holds how
        /// many items to transfer, and the caller should pass that value to MoveSlots. A Swap is
        /// only offered when the whole stack of slotA is moved and slotB's item may also live in
        /// slotA's list.
        /// </summary>
        public static MoveSwapError CanMoveSwapSlot(SlotData slotA, SlotData slotB, int count, out int newCount)
        {
            bool isFullCount = ((int)slotA.count == count);
            newCount = 0;

            // Rejects a count of zero or below, more items than slotA holds, and an empty source.
            if (count <= 0 || count > (int)slotA.count || slotA.IsEmpty)
                return MoveSwapError.Error;

            if (!IsArtikulMatchesSlot(slotA.artikul, slotA.isTemp, slotB))
                return MoveSwapError.ErrorSlotType;

            if (slotB.IsEmpty) // Move items to an empty cell
            {
                newCount = count;
                return MoveSwapError.Move;
            }
            // A different item in slotB cannot be stacked, so the only options are a full-stack
            // swap or failure.
            if (slotA.artikul != slotB.artikul)
            {
                if (isFullCount && IsArtikulMatchesSlot(slotB.artikul, slotB.isTemp, slotA))
                    return MoveSwapError.Swap;
                return MoveSwapError.Error;
            }
            // Add items to an existing stack

            // Check how many items can be added to the stack
            int amountAvailableToAdd = GameEngineContentMap.Artikuls[slotB.artikul].stack_size - (int)slotB.count;
            // Moves as many items as still fit. With stack_size 64, slotB.count 60 and count 10,
            // the free space is 4, so newCount is 4 and the result is Move. If slotB is already
            // full, newCount is 0 or less, and the code falls through to the swap check.
            newCount = (amountAvailableToAdd >= count) ? count : amountAvailableToAdd;
            if (newCount > 0)
                return MoveSwapError.Move;

            if (isFullCount && IsArtikulMatchesSlot(slotB.artikul, slotB.isTemp, slotA))
                return MoveSwapError.Swap;

            return MoveSwapError.Error;
        }
        internal static void ReportSwapSlots()
        {
            if (SlotsSwapped != null)
                SlotsSwapped();
        }

        /// <summary>
        /// Only this overload checks the suppression flag; the parameterless overload below always
        /// raises AnySlotChanged.
        /// </summary>
        private static void ReportAnySlotChanged(SlotData slotData)
        {
            if (_slotUpdateEventSupressed)
                return;
            AnySlotUpdated.SafeInvoke(slotData);
        }

        public static void ReportAnySlotChanged()
        {
            AnySlotChanged();
        }

        public static void ReportActiveKitChanged()
        {
            ActiveKitChanged.SafeInvoke();
        }

        /// <summary>
        /// Finds the slot by list position, not by its index field. "r3" splits into 'r' and 3 and
        /// returns slotsDic['r'][3]. An unknown type character returns false without logging. A
        /// position outside the list is caught, logged, and returns false.
        /// </summary>
        public static bool GetSlotByName(Dictionary<char, List<SlotData>> slotsDic, string slotName, out SlotData slot)
        {
            slot = null;
            char itemType = (char)slotName[0];
            string index = slotName.Remove(0, 1);
            int slotId = int.Parse(index);
            if (!slotsDic.ContainsKey(itemType))
                return false;
            try
            {
                slot = slotsDic[itemType][slotId];
            }
            catch (Exception)
            {
                Log.Error("Unable to get slot {0}", slotName);
				return false;
            }
            return true;
        }

        /// <summary>
        /// Goes through the five fixed keys and expects each one to be in the dictionary. Unlike
        /// ClearSlot, it resets only the artikul, count and ammo fields, leaves wear and isTemp
        /// unchanged, and redraws the bound view.
        /// </summary>
        internal static void ClearSlots(Dictionary<char, List<SlotData>> slots)
        {
            Log.Info("[SlotLogic::ClearSlots] start clearing slots");
            char[] slotKeys = new[] { 'w', 'r', 't', 'p', 'c' };

            foreach (char keyType in slotKeys)
            {
                List<SlotData> slotList = slots[keyType];

                for (int i = 0; i < slotList.Count; i++)
                {
                    SlotData slot = slotList[i];

                    if (slot.artikul != 0)
                    {
                        slot.artikul = 0;
                        slot.count = 0;
                        slot.ammo = 0;
                        slot.allAmmo = 0;
                        if (slot.slotView != null)
                            slot.slotView.UpdateSlotView();
                    }
                }
            }
        }

        /// <summary>
        /// Refills ammo for every non-empty slot in every list. SetSlotFullAmmo leaves ammo at zero
        /// for types other than 3, 4 and 6, so non-weapon slots end up with no ammo.
        /// </summary>
        public static void ResetAllSlotsAmmo(Dictionary<char, List<SlotData>> slots)
        {
            foreach (List<SlotData> slotsList in slots.Values)
            {
                foreach (var weaponSlot in slotsList.Where(data => !data.IsEmpty))
                {
                    SetSlotFullAmmo(weaponSlot);
                }
            }
        }

        /// <summary>
        /// Uses the name lookup, then calls SetSlotFullAmmo, which overwrites any ammo with full
        /// values. A slot restored this way therefore always starts with full ammo. A name that
        /// does not resolve changes nothing.
        /// </summary>
        public static void SetSlot(Dictionary<char, List<SlotData>> slotsDic, string slotName, ushort artikul, int count, int wear = 0, bool isTemp = false)
        {
            SlotData slot;
            if (GetSlotByName(slotsDic, slotName, out slot))
            {
                SetSlot(slot, artikul, count, wear, isTemp);
                SetSlotFullAmmo(slot);
            }
        }

        /// <summary>
        /// The type_id decides which fields are filled: 3 or 4 take wear, grenade and reload flags,
        /// and the ammo values passed in; 6 takes wear and an ammo value derived from the count;
        /// any other type has its wear and ammo zeroed. An id missing from the artikul table only
        /// logs and redraws the view, and no event is raised.
        /// </summary>
        public static void SetSlot(SlotData slot, ushort artikul, int count, int wear = 0, bool isTemp = false, int ammo = 0, int allAmmo = 0)
        {
            if (artikul == 0)
                ClearSlot(slot);

            ArtikulsEntries artikulEntries;
            if (!GameEngineContentMap.Artikuls.TryGetValue(artikul, out artikulEntries))
            {
                Log.Error("[SlotLogic::SetSlot] artikulEntries is null");
                if (slot.slotView != null)
                    slot.slotView.UpdateSlotView();
                return;
            }

            Log.Info("[SlotLogic::SetSlot] set slot type art {0} count {1}", artikul, count);
            slot.artikul = artikul;
            slot.count = count;
            slot.isTemp = isTemp;

            if (artikulEntries.type_id == 4 || artikulEntries.type_id == 3)
            {
                slot.wear = wear;
                slot.wearMax = artikulEntries.durability;
                slot.isGrenade = artikulEntries.artikul_slot_type == 4;
                // Reloading is allowed only for a non-grenade item whose reload_shots and
                // reload_all_shots are both above zero.
                slot.isAvailableRealoadAmmo = (!slot.isGrenade) && (artikulEntries.reload_shots > 0) && (artikulEntries.reload_all_shots > 0);

                slot.ammo = ammo;
                slot.allAmmo = allAmmo;
            }
            else if (artikulEntries.type_id == 6)
            {
                slot.wear = wear;
                slot.wearMax = artikulEntries.durability;
                slot.isAvailableRealoadAmmo = false;

                // An amount_for_life of 0 means unlimited uses and is stored as int.MaxValue.
                // Otherwise the value is capped by the stack size: amount_for_life 5 with count 3
                // gives ammo 3.
                slot.ammo = (artikulEntries.amount_for_life == 0) ? int.MaxValue : Math.Min(artikulEntries.amount_for_life, count);
                slot.allAmmo =  0;

                slot.isGrenade = artikulEntries.artikul_slot_type == 4;
            }
            else
            {
                Log.Info("[SlotLogic::SetSlot] Strange artikul type, set ammo and all ammo to zero");
                slot.wear = 0;
                slot.wearMax = 0;
                slot.isAvailableRealoadAmmo = false;
                slot.ammo = 0;
                slot.allAmmo = 0;
            }

            if (slot.slotView != null)
                slot.slotView.UpdateSlotView();

            // This is the only place that raises AnySlotUpdated, so MoveSlots, SwapSlots and
            // TryAddToSlot on an empty slot all report through here.
            ReportAnySlotChanged(slot);
        }

        /// <summary>
        /// Does not raise AnySlotUpdated; it only updates the fields and the bound view.
        /// </summary>
        public static void SetSlotFullAmmo(SlotData slot)
        {
            Log.Info("[SlotLogic::SetSlotFullAmmo] start to set full ammo for type {0} {1}", slot.slotType, Time.frameCount);
            // Ammo is zeroed first, so an empty slot, an unknown artikul or any other type is left
            // with no ammo.
            slot.ammo = 0;
            slot.allAmmo = 0;

            if (slot.IsEmpty)
            {
                Log.Error("[SlotLogic::SetSlotFullAmmo] slot is empty");
                return;
            }

            ArtikulsEntries artikul;
            if (!GameEngineContentMap.Artikuls.TryGetValue(slot.artikul, out artikul))
            {
                Log.Error("[SlotLogic::SetSlotFullAmmo] artikul is null");
                return;
            }
            if (artikul.type_id == 4 || artikul.type_id == 3)
            {
                // Types 3 and 4 are filled with reload_shots and reload_all_shots only when
                // reload_time is above zero; otherwise they keep the zeroed ammo.
                if (artikul.reload_time > 0)
                {
                    Log.Info("[SlotLogic::SetSlotFullAmmo] fill ammo");
                    slot.ammo = artikul.reload_shots;
                    slot.allAmmo = artikul.reload_all_shots;
                }
                else
                {
                    Log.Info("[SlotLogic::SetSlotFullAmmo] reload time more than zero");
                }
            }
            else if (artikul.type_id == 6)
            {
                // Uses the same rule as SetSlot: 0 means unlimited, otherwise min(amount_for_life,
                // count).
                slot.ammo = (artikul.amount_for_life == 0) ? int.MaxValue : Math.Min(artikul.amount_for_life, (int)slot.count);
                slot.allAmmo = 0;
            }

            if (slot.slotView != null)
                slot.slotView.UpdateSlotView();
        }

        /// <summary>
        /// Takes no verdict of its own, so it expects a Move result and a count from
        /// CanMoveSwapSlot. slotA's values are copied first because ClearSlot wipes them when the
        /// source runs out. Moving 5 of 5 clears slotA and adds 5 to slotB's current count, which
        /// is 0 if slotB was empty. Wear, temp flag and ammo come from slotA.
        /// </summary>
        public static void MoveSlots(SlotData slotA, SlotData slotB, int count)
        {
            ushort artikul = slotA.artikul;
            int wear = slotA.wear;
            bool isTemp = slotA.isTemp;
            ObscuredInt ammo = slotA.ammo;
            ObscuredInt allAmmo = slotA.allAmmo;

            slotA.count -= count;

            if (slotA.count <= 0)
            {
                ClearSlot(slotA);
            }

            SetSlot(slotB, artikul, (int)slotB.count + count, wear, isTemp, ammo, allAmmo);
        }

        /// <summary>
        /// slotA's values are copied before the first SetSlot overwrites them. Each of the two
        /// SetSlot calls raises AnySlotUpdated separately, and ReportSwapSlots is not called from
        /// here.
        /// </summary>
        public static void SwapSlots(SlotData slotA, SlotData slotB)
        {
            ushort artikul = slotA.artikul;
            ObscuredInt curCount = slotA.count;
            int wear = slotA.wear;
            bool isTemp = slotA.isTemp;
            ObscuredInt ammo = slotA.ammo;
            ObscuredInt allAmmo = slotA.allAmmo;

            SetSlot(slotA, slotB.artikul, slotB.count, slotB.wear, slotB.isTemp, slotB.ammo, slotB.allAmmo);
            SetSlot(slotB, artikul, curCount, wear, isTemp, ammo, allAmmo);
        }

        /// <summary>
        /// Adding is all or nothing. With stack_size 10 and count 7, adding 4 finds room for only
        /// 3, so the method returns false and leaves the slot unchanged. When it adds to an
        /// existing stack, it changes only the count and calls neither UpdateSlotView nor
        /// ReportAnySlotChanged.
        /// </summary>
        public static bool TryAddToSlot(SlotData slot, ushort artikul, int count)
        {
            // slot is empty
            if (slot.artikul == 0)
            {
                SetSlot(slot, artikul, count);
                return true;
            }

            // artikul to add does not match slot artikul
            if (slot.artikul != artikul)
                return false;

            int leftToAdd = GameEngineContentMap.Artikuls[slot.artikul].stack_size - (int)slot.count;
            if (leftToAdd >= count)
            {
                slot.count += count;
                return true;
            }
                
            return false;
        }

        /// <summary>
        /// Fails without changing anything if the item differs or there are too few items. Removing
        /// the last items clears the slot fully through ClearSlot.
        /// </summary>
        public static bool TryRemoveFromSlot(SlotData slot, ushort artikul, int count)
        {
            if (slot.artikul != artikul || (int)slot.count < count)
                return false;

            slot.count -= count;

            if (slot.count == 0)
                ClearSlot(slot);

            return true;
        }

        /// <summary>
        /// Empty slots are skipped, so the array holds only occupied slots, in the order the
        /// dictionary and its lists are enumerated.
        /// </summary>
        public static SlotData[] SlotsToArray(Dictionary<char, List<SlotData>> dic)
        {
            List<SlotData> arr = new List<SlotData>();
            foreach (KeyValuePair<char, List<SlotData>> kvPair in dic)
            {
                foreach (SlotData slot in kvPair.Value)
                {
                    if (slot.IsEmpty)
                        continue;

                    arr.Add(slot);
                }
            }
            return arr.ToArray();
        }

        /// <summary>
        /// Each entry is placed by its name, so the names in the array must exist in dic. Ammo in
        /// the array is not used, because the named SetSlot refills it.
        /// </summary>
        public static void FillSlotsFromArray(Dictionary<char, List<SlotData>> dic, SlotData[] array)
        {
            foreach (SlotData slot in array)
            {
                SetSlot(dic, slot.name, slot.artikul, slot.count, slot.wear, slot.isTemp);
            }
        }

        /// <summary>
        /// Unlike GetSlotByName, this searches the list for a matching index field and returns null
        /// on any miss instead of throwing for an out-of-range number.
        /// </summary>
        public static SlotData GetSlotByCode(Dictionary<char, List<SlotData>> slotsDic, string slotCode)
        {
            char itemType = (char)slotCode[0];
            string index = slotCode.Remove(0, 1);
            int slotId = int.Parse(index);

            List<SlotData> slotList;
            if (slotsDic.TryGetValue(itemType, out slotList))
            {
                foreach (SlotData slot in slotList)
                {
                    if (slot.index == slotId)
                        return slot;
                }
            }
            return null;
        }


        /// <summary>
        /// Returns the localised "UI_Selected" label followed by the item title. Empty and unknown
        /// ids give an empty string.
        /// </summary>
        public static string GetSelectedText(ushort artikul)
        {
            if (artikul == 0)
                return string.Empty;

            ArtikulsEntries itemDescr;
            if (GameEngineContentMap.Artikuls.TryGetValue(artikul, out itemDescr))
                return string.Format("{0}: {1}", Localisations.Get("UI_Selected"), itemDescr.title);
            return string.Empty;
        }

        /// <summary>
        /// Wear is added only when the global useWear flag is on, the slot tracks wear, the artikul
        /// is known and durability reaches durabilityMinimumMargin. A matching durability type adds
        /// 1 wear; any other type adds 2.
        /// </summary>
        public static void AddDigWear(SlotData slot, int durability, int durabilityType)
        {
            if (!GameEngineDataStorage.useWear)
                return;

            if (!slot.IsWear)
                return;

            ArtikulsEntries artikulEntries;
            if (!GameEngineContentMap.Artikuls.TryGetValue(slot.artikul, out artikulEntries))
                return;
            if (durability < GameEngineContentMap.CraftSettings.durabilityMinimumMargin)
                return;
            if (artikulEntries.type_id == 3 || artikulEntries.type_id == 4) // tool and weapon
            {
                int wearToAdd = (durabilityType == artikulEntries.durability_type_id) ? 1 : 2;
                slot.wear += wearToAdd;
            }
        }

        /// <summary>
        /// With wearMax 100, a wear of 100 or more counts as critical; a slot that does not track
        /// wear never does.
        /// </summary>
        public static bool CheckIfWearCritical(SlotData slot)
        {
            if (!slot.IsWear)
                return false;

            return (slot.wear >= slot.wearMax);
        }

        public static void ClearTempSlots(Dictionary<char, List<SlotData>> dic)
        {
            foreach (List<SlotData> list in dic.Values)
            {
                foreach (SlotData slot in list)
                {
                    if (slot.isTemp)
                        ClearSlot(slot);
                }
            }
        }

        /// <summary>
        /// Resets the data only: it does not redraw slotView or raise any event, so callers that
        /// need the UI updated must do that themselves. SetSlot, for example, redraws the view
        /// afterwards.
        /// </summary>
        public static void ClearSlot(SlotData slot)
        {
            Log.Info("[SlotLogic::ClearSlot] Clear slot");
            slot.count = 0;
            slot.artikul = 0;
            slot.wear = 0;
            slot.wearMax = 0;
            slot.isTemp = false;
            slot.ammo = 0;
            slot.allAmmo = 0;
        }

        /// <summary>
        /// Turns remaining durability into accumulated wear: a maximum of 100 with 70 remaining
        /// gives wear 30. Remaining values at or above the maximum, and unknown ids, give 0.
        /// </summary>
        public static int CalculateWearFromDurability(ushort artikulId, int durability)
        {
            int wear = 0;
            ArtikulsEntries artikulEntries;
            if (!GameEngineContentMap.Artikuls.TryGetValue(artikulId, out artikulEntries))
                return wear;
            if (artikulEntries.durability > durability)
                wear = artikulEntries.durability - durability;
            return wear;
        }

        /// <summary>
        /// An id not listed falls back to the grey colour, the same as id 0.
        /// </summary>
        public static Color GetRarityColorById(int rarityId)
        {
            switch (rarityId)
            {
                case 0:
                    return greyColor;
                case 7:
                    return greenColor;
                case 8:
                    return blueColor;
                case 9:
                    return violetColor;
                case 10:
                    return redColor;
                case 11:
                    return orangeColor;
            }

            return greyColor;
        }

        /// <summary>
        /// Unlike the colour lookup, an id not listed returns the plain "weaponBack" name rather
        /// than the grey one.
        /// </summary>
        public static string GetRaritySpriteById(int rarityId)
        {
            switch (rarityId)
            {
                case 0:
                    return "weaponBackGrey";
                case 7:
                    return "weaponBackGreen";
                case 8:
                    return "weaponBackBlue";
                case 9:
                    return "weaponBackViolet";
                case 10:
                    return "weaponBackRed";
                case 11:
                    return "weaponBackOrange";
            }

            return "weaponBack";
        }

        // Is it weapon or artikul?
        public static void FillSlotView(InventoryUISlot slotView, SlotData slot, NguiManager nguiManager, bool isArticul = true, bool profile = false)
        {
            if(slot == null)
                slot = new SlotData();

            slot.slotView = slotView;

            if (!slot.IsEmpty)
            {
                bool isGun = false;
                ArtikulsEntries itemDescr = null;

                if (isArticul && GameEngineContentMap.Artikuls.TryGetValue(slot.artikul, out itemDescr))
                    isGun = true;

                if (isGun && itemDescr != null)
                {
                    slotView.emptySprite.enabled = true;
					slotView.tempIcon.enabled = slot.isTemp;

                    slotView.emptySprite.color = GetRarityColorById(itemDescr.rarity_id);

                    // The count label is shown only for items that can stack; items with a
                    // stack_size of 1 or less show no number.
                    string text = itemDescr.stack_size <= 1 ? string.Empty : slot.count.ToString( );
                    slotView.label.text = text;
                    slotView.itemName = itemDescr.title;

                    nguiManager.SetIconSprite(slotView.icon, itemDescr.id.ToString());
                    slotView.icon.enabled = true;

                    if (slotView.durabilitySlider != null)
                    {
                        slotView.durabilitySlider.gameObject.SwitchActive(slot.IsWear);
                        if (slot.IsWear)
                        {
                            // The slider shows the share of durability left: wearMax 100 with wear
                            // 25 gives 0.75.
                            slotView.durabilitySlider.value = ((float)(slot.wearMax - slot.wear) / (float)slot.wearMax);
                        }
                    }
                }
            }
            else
            {
                slotView.emptySprite.enabled = false;
				slotView.tempIcon.enabled = false;

                slotView.label.text = string.Empty;
                slotView.icon.enabled = false;

                if (slotView.durabilitySlider != null)
                {
                    slotView.durabilitySlider.gameObject.SwitchActive(false);
                }
            }

            CraftUISlot craftSlotView = slotView as CraftUISlot;
            if (slot.isCraft && craftSlotView != null)
            {
                // A craft slot that is empty but has a ghost artikul shows that item's icon as a
                // ghost; every other craft slot hides the ghost icon.
                if (slot.IsEmpty && !slot.IsGhostEmpty)
                {
                    craftSlotView.ghostIcon.enabled = true;
                    nguiManager.SetIconSprite(craftSlotView.ghostIcon, slot.ghostArtikul.ToString());
                }
                else
                {
                    craftSlotView.ghostIcon.enabled = false;
                }
            }
        }

		/// <summary>
		/// The count label is left empty when ignoreCount is set. The icon is only set when the
		/// entry has an artikul, so otherwise the view keeps its previous icon.
		/// </summary>
		public static void FillHideVoxelView(BaseUISlot slotView, HideVoxelData hideVoxelData, NguiManager nguiManager, bool ignoreCount = false)
		{
            slotView.label.text = ignoreCount ? string.Empty : hideVoxelData.count.ToString();
			if (hideVoxelData.entry.artikul != null)
				nguiManager.SetIconSprite(slotView.icon, hideVoxelData.entry.artikul.id.ToString());
		}

		/// <summary>
		/// Affects only the AnySlotUpdated event raised by SetSlot. Callers that pass true must
		/// pass false later, or every later slot update will go unreported.
		/// </summary>
		public static void SupressUpdateEvents(bool arg)
		{
			_slotUpdateEventSupressed = arg;
		}
    }
}
