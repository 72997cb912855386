/*
 * Each inventory slot request is a send that returns nothing, paired with an event named after its
 * reply. Callers subscribe first and learn the outcome only from that event.
 */
using System;

namespace CraftyNetworkEngine
{
    /// <summary>
    /// Inventory slot requests: move, swap and select.
    /// </summary>
    public interface ICraftOnline
    {
        event Action<RemoteMessageEventArgs> SelectSlotResponceReceived;
        event Action<RemoteMessageEventArgs> MoveSlotResponceReceived;
        event Action<RemoteMessageEventArgs> SwapSlotResponceReceived;

        void SendMoveSlot(string fromSlotId, string toSlotId, ushort articulId, int count);
        void SendSwapSlot(string fromSlotId, string toSlotId);
        void SendSelectSlot(string slotId);
    }
}
