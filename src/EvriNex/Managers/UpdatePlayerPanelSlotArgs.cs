/*
 * Event payload carrying a player panel SlotData, which can be set only through the constructor.
 */
using EvriNex.Models;

namespace EvriNex.Managers
{
    public class UpdatePlayerPanelSlotArgs : System.EventArgs
    {
        public UpdatePlayerPanelSlotArgs (SlotData slot)
        {
            Slot = slot;
        }

        public SlotData Slot { get; private set; }
    }
}
