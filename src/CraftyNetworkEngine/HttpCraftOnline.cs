using System;
using RemoteData.Lua;

namespace CraftyNetworkEngine
{
    /// <summary>
    /// Slot requests over HTTP: a move joins the island actions, a swap and a select are sent at
    /// once. With disableSlots nothing is sent (solo play keeps its slots locally); disableCraft
    /// marks crafting as off the same way.
    /// </summary>
    public class HttpCraftOnline : HttpActionsOnlineManager, ICraftOnline
    {
        public event Action<RemoteMessageEventArgs> SelectSlotResponceReceived;
        public event Action<RemoteMessageEventArgs> MoveSlotResponceReceived;
        public event Action<RemoteMessageEventArgs> SwapSlotResponceReceived;

        public bool disableSlots;
        public bool disableCraft;

        public void SendMoveSlot(string fromSlotId, string toSlotId, ushort articulId, int count)
        {
            if (!disableSlots)
            {
                AddServerAction(new SlotMoveAction(articulId, fromSlotId, toSlotId, count));
            }
        }

        public void SendSwapSlot(string fromSlotId, string toSlotId)
        {
            if (!disableSlots)
            {
                Send<SlotSwapResponse>(new SlotSwapLuaCommand(fromSlotId, toSlotId), args => Report(SwapSlotResponceReceived, args));
            }
        }

        public void SendSelectSlot(string slotId)
        {
            if (!disableSlots)
            {
                Send<SlotSelectResponse>(new SlotSelectLuaCommand(slotId), args => Report(SelectSlotResponceReceived, args));
            }
        }

        private static void Report(Action<RemoteMessageEventArgs> handler, RemoteMessageEventArgs args)
        {
            if (handler != null)
            {
                handler(args);
            }
        }
    }
}
