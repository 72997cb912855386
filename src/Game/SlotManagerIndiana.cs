using SolleTo.Content;
using SolleTo.Infrastructure;
using EvriNex.Content;
using EvriNex.Managers;
using EvriNex.Models;
using System.Collections.Generic;
using Content;
using EvriNex;
using CraftyMultiplayerEngine;
using Extensions;

namespace Game
{
    public class SlotManagerIndiana : PermanentSingleton
    {
        private SlotManager slotManager_;

        public SlotManagerIndiana ()
        {
        }

        public override void Init ()
        {
            base.Init ();

            SingletonManager.Get (out slotManager_);
        }

        /// <summary>
        /// Only bonuses of the Artikul type are added; other types are skipped without notice. The
        /// temp slots are cleared before any item is added.
        /// </summary>
        public void AddBonuses (IEnumerable<BonusItem> bonuses, bool clearTemp = false)
        {
            if (clearTemp)
                slotManager_.ClearTempSlots ();

            foreach (var bonus in bonuses)
            {
                // The result of the add is not checked, so an item that does not fit is dropped
                // without notice.
                if (bonus.bonusItemType == BonusItemType.Artikul)
                    slotManager_.TryAddToPanelOrBackpack (bonus.artikulId, bonus.count, out SlotData info,
                                                          bonus.temp, bonus.wear);
            }
        }
    }
}
