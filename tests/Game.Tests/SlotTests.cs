/*
 * Checks slot storage rules on a SlotManager built from static content set in the constructor.
 * Blocks stack up to their stack size, and a move that would overflow a stack leaves the remainder
 * behind. A move into the wrong tab is refused with an event. Weapons swap on the belt, and dig
 * wear builds up until the selected weapon breaks. Slots are looked up by name through SlotLogic.
 */
using System.Collections.Generic;
using EvriNex;
using EvriNex.Content;
using EvriNex.Logic;
using EvriNex.Managers;
using EvriNex.Models;
using SolleTo.Infrastructure;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The collection keeps this test away from others that reset the shared singleton registry and
    /// static content.
    /// </summary>
    [Collection("PlayerLoop")]
    public class SlotTests
    {
        /// <summary>
        /// The constants serve as both artikul ids and content-map keys.
        /// </summary>
        private const ushort Block = 10;
        private const ushort Rifle = 20;
        private const ushort Sniper = 21;

        private readonly SlotManager slots_;

        public SlotTests()
        {
            SingletonManager.Dispose();
            // A match played before in this process may have turned wear off (its island's flag).
            GameEngineDataStorage.useWear = true;
            GameEngineContentMap.CraftSettings = new CraftSettingsEntries { slotSize = 4, slotSizeBelt = 3, slotSizeWorkbenchCraft = 4, durabilityMinimumMargin = 1 };
            GameEngineContentMap.Artikuls = new Dictionary<int, ArtikulsEntries>
            {
                [Block] = new ArtikulsEntries { id = Block, type_id = 1, stack_size = 64 },
                [Rifle] = new ArtikulsEntries { id = Rifle, type_id = 3, stack_size = 1, durability = 5, durability_type_id = 1, artikul_slot_type = (int)ArtikulSlotType.AUTOMATIC },
                [Sniper] = new ArtikulsEntries { id = Sniper, type_id = 3, stack_size = 1, durability = 5, durability_type_id = 1, artikul_slot_type = (int)ArtikulSlotType.SNIPER }
            };
            slots_ = new SlotManager();
            // OnDataLoaded builds the slots from CraftSettings and Artikuls, so both must be set
            // before it is called.
            slots_.OnDataLoaded();
        }

        /// <summary>
        /// Fails the test at once if no slot has the given name.
        /// </summary>
        private SlotData Slot(string name)
        {
            SlotData slot;
            Assert.True(SlotLogic.GetSlotByName(slots_.slots, name, out slot));
            return slot;
        }

        [Fact]
        public void BlocksStackUpToTheStackSizeAndMoveOnlyWhereTheyFit()
        {
            SlotData slot;
            // 40 goes to r0, 20 more fits there (60), but 10 would make 70, over 64, so the whole
            // 10 starts r1 instead of topping r0 up.
            slots_.TryAddToPanelOrBackpack(Block, 40, out slot, false);
            slots_.TryAddToPanelOrBackpack(Block, 20, out slot, false);
            slots_.TryAddToPanelOrBackpack(Block, 10, out slot, false);
            Assert.Equal(60, (int)Slot("r0").count);
            Assert.Equal(10, (int)Slot("r1").count);

            // Only 4 more fit on the first stack; the rest stays.
            slots_.MoveSlotContents(Slot("r1"), Slot("r0"), 10);
            // 60 + 4 reaches the stack size of 64, leaving 10 - 4 = 6 in r1.
            Assert.Equal(64, (int)Slot("r0").count);
            Assert.Equal(6, (int)Slot("r1").count);

            // A block does not go to the weapon grid: the shop is asked to show its tab instead.
            ArtikulStorageType shown = ArtikulStorageType.Weapon;
            // shown starts as Weapon so the assertion proves the event fired with Resource.
            slots_.OnSlotMovedToOtherTab += (sender, args) => shown = args.type;
            slots_.MoveSlotContents(Slot("r1"), Slot("w0"), 6);
            // The refused move leaves both slots unchanged.
            Assert.True(Slot("w0").IsEmpty);
            Assert.Equal(6, (int)Slot("r1").count);
            Assert.Equal(ArtikulStorageType.Resource, shown);
        }

        [Fact]
        public void WeaponsSwapOnTheBeltAndAWornOutSelectedWeaponIsGone()
        {
            SlotData slot;
            slots_.TryAddToPanelOrBackpack(Rifle, 1, out slot, false);
            slots_.TryAddToPanelOrBackpack(Sniper, 1, out slot, false);
            // Stack size 1 puts each weapon in its own slot, so the rifle and the sniper take p0
            // and p1 in order.
            Assert.Equal(Rifle, Slot("p0").artikul);
            Assert.Equal(Sniper, Slot("p1").artikul);

            slots_.SwapSlotsContents(Slot("p0"), Slot("p1"));
            Assert.Equal(Sniper, Slot("p0").artikul);
            Assert.Equal(Rifle, Slot("p1").artikul);
            // wearMax comes from the artikul's durability of 5 and moves with the item in the
            // swap.
            Assert.Equal(5, Slot("p0").wearMax);

            // Digging with the wrong kind of tool wears twice as fast.
            SlotData selected = slots_.SelectedSlot;
            Assert.Equal("p0", selected.name);
            // Both weapons have durability_type_id 1; with type 1 the wear grows by 1 and with
            // type 2 by 2, so 1 + 2 = 3.
            SlotLogic.AddDigWear(selected, 3, 1);
            SlotLogic.AddDigWear(selected, 3, 2);
            Assert.Equal(3, selected.wear);
            // Wear 3 is below wearMax 5, so the weapon stays.
            slots_.UpdateSelectedSlotWear();
            Assert.Equal(Sniper, selected.artikul);

            SlotLogic.AddDigWear(selected, 3, 2);
            slots_.UpdateSelectedSlotWear();
            // Another 2 brings wear to 5, equal to wearMax, so UpdateSelectedSlotWear empties the
            // selected slot.
            Assert.True(selected.IsEmpty);
        }
    }
}
