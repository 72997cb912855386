/*
 * Sends craft and slot commands over the socket connection and turns slot responses into public
 * events. Each slot send method builds a command, attaches a private callback to that command's
 * response and sends it. The callback reads the AMF payload into a typed response, wraps it in
 * event args, raises the matching event, and frees the response once the event handlers return.
 */
using RemoteData;
using RemoteData.Socket;
using System;
using Interlace.Amf;
using UnityEngine;

// ReSharper disable once CheckNamespace

namespace CraftyNetworkEngine.Sockets {
    public class SocketsCraftOnline : SocketsOnlineManagerApi, ICraftOnline, ISingleton {

        public event Action<RemoteMessageEventArgs> SelectSlotResponceReceived;
        public event Action<RemoteMessageEventArgs> MoveSlotResponceReceived;
        public event Action<RemoteMessageEventArgs> SwapSlotResponceReceived;


        /// <summary>
        /// No response callback is attached here, so no event follows a craft result request.
        /// </summary>
        public void SendCraftGetResult(int recipeId, string buildingRef, int articulId, int count, int craftCount, string slotId) {
            CraftResultCommand command = new CraftResultCommand(articulId, recipeId, count, craftCount, slotId);
            Send(command);
        }
        #region slots
        public void SendMoveSlot(string fromSlotId, string toSlotId, ushort articulId, int count) {
            var command = new SlotMoveCommand(articulId, fromSlotId, toSlotId, count);
            // The callback is attached to this command instance, so each send gets its own
            // response call.
            command.ResponceRecieved += MoveSlotResponceRecieved;
            this.Send(command);
        }

        #region cmd_slot_move
        private void MoveSlotResponceRecieved(AmfObject obj, int status) {
            SlotMoveResponse moveResponse;
            RemoteMessage.TryRead(obj, out moveResponse);
            MoveSlotResponceReceived(new RemoteMessageEventArgs(moveResponse));
            // Freed after the event returns, so a subscriber that needs the response data later
            // must copy it during the call.
            RemoteMessage.Free(moveResponse);
        }
        #endregion
        /// <summary>
        /// A swap carries no item id or count, unlike a move, so only the two slot ids go to the
        /// server.
        /// </summary>
        public void SendSwapSlot(string fromSlotId, string toSlotId) {
            var command = new SlotSwapCommand(fromSlotId, toSlotId);
            command.ResponceRecieved += SwapSlotResponceRecieved;
            this.Send(command);
        }

        #region cmd_slot_swap

        private void SwapSlotResponceRecieved(AmfObject obj, int status) {
            SlotSwapResponse swapResponse;
            RemoteMessage.TryRead(obj, out swapResponse);
            SwapSlotResponceReceived(new RemoteMessageEventArgs(swapResponse));
            RemoteMessage.Free(swapResponse);
        }
        #endregion
        public void SendSelectSlot(string slotId) {
            var command = new SlotSelectCommand(slotId);
            command.ResponceRecieved += HandleSendSelectResponceRecieved;
            this.Send(command);
        }

        #region cmd_slot_select

        private void HandleSendSelectResponceRecieved(AmfObject obj, int status) {
            SlotSelectResponse response;
            RemoteMessage.TryRead(obj, out response);
            SelectSlotResponceReceived(new RemoteMessageEventArgs(response));
            RemoteMessage.Free(response);
        }
        #endregion
        #endregion
    }
}   
