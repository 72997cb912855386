/*
 * Client side of shop and profile requests. Each Send method builds one Lua command from its
 * arguments and sends it through the base class with the matching response type. The reply is then
 * handed to the paired event. Callers subscribe to an event and then call its Send method; the
 * class holds no state beyond these events.
 */
using RemoteData;
using RemoteData.Lua;
using System;
using EvriNex.Player;
using UnityEngine;

namespace CraftyNetworkEngine
{
    public class HttpShopOnline : HttpOnlineManagerApi, IShopOnline {

        public event Action<RemoteMessageEventArgs> BuyArticulReceived;
        public event Action<RemoteMessageEventArgs> UpgradeArticulReceived;
        public event Action<RemoteMessageEventArgs> BuyHideVoxelReceived;
        public event Action<RemoteMessageEventArgs> AdViewReceived;
        public event Action<RemoteMessageEventArgs> BuyEnergyReceived;
        public event Action<RemoteMessageEventArgs> BuyPromptsReceived;
        public event Action<RemoteMessageEventArgs> BuySkinReceived;
        public event Action<RemoteMessageEventArgs> SkinUpdated;
        public event Action<RemoteMessageEventArgs> NickUpdated;
        public event Action<RemoteMessageEventArgs> SelectKitResponseReceived;
        public event Action<RemoteMessageEventArgs> BuySlotsKitResponseReceived;

        public HttpShopOnline() {
        }

        public void SendBuyArtikul(int articulId, int artikulCnt, int swap) {
            var command = new BuyArtikulLuaCommand(articulId, artikulCnt, swap);
            // The lambda reads BuyArticulReceived only when the reply arrives, so handlers added
            // after sending still receive it. The other lambda-based senders behave the same way.
            Send<BuyArtikulResponse>(command, (args) => BuyArticulReceived(args));
        }

        public void SendUpgradeArtikul(int articulId) {
            var command = new UpgradeArtikulLuaCommand(articulId);
            Send<UpgradeArtikulResponse>(command, (args) => UpgradeArticulReceived(args));
        }

        public void SendBuyHideVoxel(int voxelId, int count) {
            var command = new BuyHideVoxelLuaCommand(voxelId);
            // A zero count leaves the command's own count untouched. For example, count 3 sets
            // command.count to 3, while count 0 sends whatever the constructor set.
            if (count != 0) {
                command.count = count;
            }
            Send<BuyHideVoxelResponse>(command, (args) => BuyHideVoxelReceived(args));
        }

        public void SendAdView(string chestPos) {
            var command = new AdViewLuaCommand(chestPos);
            Send<AdViewResponse>(command, (args) => AdViewReceived(args));
        }

        public void SendBuyEnergy() {
            var command = new BuyEnergyLuaCommand();
            Send<BuyEnergyResponse>(command, (args) => BuyEnergyReceived(args));
        }

        public void SendBuyPrompts() {
            var command = new BuyPromptLuaCommand();
            Send<BuyPromptResponse>(command, (args) => BuyPromptsReceived(args));
        }

        public void SendBuySkin(int id) {
            var command = new BuySkinLuaCommand(id);
            Send<BuySkinResponse>(command, (args) => BuySkinReceived(args));
        }

        public void SendSetSkin(int skinId) {
            var command = new SetSkinLuaCommand(skinId);
            // Unlike the lambdas above, this passes the event's delegate as it stands at call
            // time, so handlers subscribed after this call do not see the reply. The generic
            // RemoteMessage is the expected response type.
            Send<RemoteMessage>(command, SkinUpdated);
        }

        public void SendSetNickname(string nickname) {
            var command = new SetNameLuaCommand(nickname);
            // Captures NickUpdated at send time, the same way SendSetSkin does.
            Send<RemoteMessage>(command, NickUpdated);
        }

        public void SendSelectKit(int kitId) {
            var command = new SelectSlotsKitLuaCommand(kitId);
            Send<SelectSlotsKitResponse>(command, (args) => SelectKitResponseReceived(args));
        }

        public void SendBuyKit() {
            var command = new BuySlotsKitLuaCommand();
            Send<BuySlotsKitResponse>(command, (args) => BuySlotsKitResponseReceived(args));
        }
    }
}
