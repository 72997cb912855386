/*
 * A base for network broadcasters: it declares events for incoming server messages about loot,
 * voxels, actors, players, purchases, hits and maintenance, and virtual send commands for outgoing
 * requests. Every default send body only logs an "Unknown command" error, so a subclass overrides
 * just the commands its transport supports and leaves the rest to report misuse. Incoming data
 * goes the other way: a subclass calls the matching protected Report method, which raises its
 * event only when there are subscribers. PersId and SyncStarted can be read by anyone but set only
 * within the class hierarchy.
 */
using System;
using System.Collections.Generic;
using CraftyVoxelEngine;
using Extensions;
using RemoteData.Socket;
using UnityEngine;

namespace CraftyNetworkEngine {
	public class MultiPlayerOnlineBroadcaster : Singleton {
		public event Action<RemoteMessageEventArgs> SpawnLoot;

		public event Action<RemoteMessageEventArgs> OnBattleStatsReceived;

		public event Action<RemoteMessageEventArgs> ActorsStatusChanged;

		public event EventHandler<VoxelStatusEventArgs> VoxelStatusChanged;

		public event EventHandler<ActorsEventArgs> ActorsCountChanged;

		public event Action<RemoteMessageEventArgs> PlayerDataSync;

		public event Action<RemoteMessageEventArgs> ReadyResponseReceived;

		public event Action<RemoteMessageEventArgs> PlayerIn;

		public event Action<RemoteMessageEventArgs> PlayerExit;

		public event Action<RemoteMessageEventArgs> PlayerSpawn;

		public event Action<RemoteMessageEventArgs> MaintenanceCheckReceived;

		public event Action<RemoteMessageEventArgs> PurchaseResponseReceived;

		public event Action<RemoteMessageEventArgs> BuyArticulReceived;

		public event Action<RemoteMessageEventArgs> AdViewReceived;

		public event Action<RemoteMessageEventArgs> BuyEnergyReceived;

		public event Action<RemoteMessageEventArgs> BuyPromptsReceived;

		public event Action<RemoteMessageEventArgs> BuySkinReceived;

		public event Action<RemoteMessageEventArgs> HitReceived;

		public event Action<RemoteMessageEventArgs> HitResponseReceived;

		public event EventHandler<EventArgs> DisonnectedByTimeout;

		public event EventHandler<RemoteMessageEventArgs> VoxelPacketRecieved;

		public string PersId { get; protected set; }
		public bool SyncStarted { get; protected set; }

		/// <summary>
		/// Calls the base disposal first, then drops the handlers of eight events; the others, such
		/// as PlayerIn, PlayerExit, ReadyResponseReceived and the purchase, buy and ad events, keep
		/// their subscribers after disposal.
		/// </summary>
		public override void Dispose() {
			base.Dispose();
			SpawnLoot = null;
			ActorsStatusChanged = null;
			VoxelStatusChanged = null;
			ActorsCountChanged = null;
			PlayerDataSync = null;
			DisonnectedByTimeout = null;
			HitReceived = null;
			HitResponseReceived = null;
		}

		/// <summary>
		/// Unlike the protected Report methods, this one is internal, so other code in the same
		/// assembly can raise ReadyResponseReceived; it goes through the SafeInvoke extension
		/// rather than an explicit null check.
		/// </summary>
		internal void ReportReady(RemoteMessageEventArgs args) {
			ReadyResponseReceived.SafeInvoke(args);
		}
		/// <summary>
		/// Each internal virtual command from here on has the same default: log an error naming the
		/// command and send nothing, so calling one on an instance whose subclass did not override
		/// it has no network effect.
		/// </summary>
		internal virtual void Connect() {
			Log.Error("Unknown command Connect");
		}

		internal virtual void ResyncInstance() {
			Log.Error("Unknown command ResyncInstance");
		}
		internal virtual void SendInit() {
			Log.Error("Unknown command SendInit");
		}

		internal virtual void SendReadyForPvp() {
			Log.Error("Unknown command SendReadyForPvp");
		}

		/// <summary>
		/// One command covers both removing the voxel at the global key and dropping loot at the
		/// given position and id, rather than two separate sends.
		/// </summary>
		internal virtual void SendDestroyVoxelAndDropLoot(VoxelKey globalKey, ushort artikulId, Vector3 lootPosition, int lootId) {
			Log.Error("Unknown command SendDestroyVoxelAndDropLoot");
		}

		internal virtual void SendCreateLoot(ushort artikulId, int count, Vector3 lootPosition, int lootId) {
			Log.Error("Unknown command SendCreateLoot");
		}

		internal virtual void SendMoveLoot(ushort artikulId, Vector3 lootPosition, int lootId) {
			Log.Error("Unknown command SendMoveLoot");
		}

		internal virtual void SendMaintenanceCheck() {
			Log.Error("Unknown command SendMaintenanceCheck");
		}

		/// <summary>
		/// notFromStore is an optional nullable, so callers may omit it and an override receives
		/// null.
		/// </summary>
		internal virtual void SendPurchaseRequest(string pf, string udid, string orderId, string inapp, string currency, double price, int money, string signature, string purchaseData, int? notFromStore = null) {
			Log.Error("Unknown command SendPurchaseRequest");
		}

		internal virtual void SendBuyArtikul(int articulId) {
			Log.Error("Unknown command SendBuyArtikul");
		}

		internal virtual void SendAdView(string chestPos) {
			Log.Error("Unknown command SendAdView");
		}

		internal virtual void SendBuyEnergy() {
			Log.Error("Unknown command SendBuyEnergy");
		}

		internal virtual void SendBuyPrompts() {
			Log.Error("Unknown command SendBuyPrompts");
		}

		internal virtual void SendBuySkin(int skinId) {
			Log.Error("Unknow command SendBuySkin");
		}

		internal virtual void SendDropLoot(string slotId, ushort artikulId, int count, Vector3 lootPosition, int lootId) {
			Log.Error("Unknown command SendDropLoot");
		}

		internal virtual void SendTakeLootAndPutToSlot(ushort articulId, int lootId, string slotName, int count) {
			Log.Error("Unknown command SendTakeLootAndPutToSlot");
		}

		/// <summary>
		/// rotation defaults to 0, so callers that place an unrotated voxel can leave it out.
		/// </summary>
		internal virtual void SendCreateVoxel(VoxelKey globalKey, ushort articulId, string slotName, byte rotation = 0) {
			Log.Error("Unknown command SendCreateVoxel");
		}

		internal virtual void SendDestroyVoxel(VoxelKey globalKey, ushort articulId) {
			Log.Error("Unknown command SendDestroyVoxel");
		}

		internal virtual void SendMoveSlot(string fromSlotId, string toSlotId, ushort articulId, int count) {
			Log.Error("Unknown command SendMoveSlot");
		}

		internal virtual void SendSwapSlot(string fromSlotId, string toSlotId) {
			Log.Error("Unknown command SendSwapSlot");
		}

		internal virtual void SendSelectSlot(string slotId) {
			Log.Error("Unknown command SendSelectSlot");
		}

		internal virtual void SendCraftItemAdd(string slotId, ushort articulId, int count, string buildingRef) {
			Log.Error("Unknown command SendCraftItemAdd");
		}

		/// <summary>
		/// The two SendCraftItemDelete overloads differ by target: this one names a slot, the next
		/// one a loot position and id; their log texts tell the two apart.
		/// </summary>
		internal virtual void SendCraftItemDelete(ushort articulId, int count, string slotId, string buildingRef) {
			Log.Error("Unknown command SendCraftItemDelete to slot");
		}

		internal virtual void SendCraftItemDelete(ushort articulId, int count, Vector3 lootPosition, int lootId, string buildingRef) {
			Log.Error("Unknown command SendCraftItemDelete to loot");
		}

		/// <summary>
		/// Like the craft delete pair, the crafted result goes either to a slot here or to loot at
		/// a position in SendCraftGetResult below.
		/// </summary>
		internal virtual void SendCraftGetInstantResult(int recipeId, string buildingRef, int articulId, int count, int craftCount, string slotId) {
			Log.Error("Unknown command SendCraftGetResult to slot");
		}

		internal virtual void SendCraftGetResult(int recipeId, string buildingRef, int articulId, int count, Vector3 lootPosition, int lootId) {
			Log.Error("Unknown command SendCraftGetResult to loot");
		}

		internal virtual void SendPlayerLookChanged(ushort handArtikul) {
			Log.Error("Unknown command SendPlayerLookChanged");
		}

		internal virtual void SendUpdatePlayerTarget(string persId) {
			Log.Error("Unknown command SendUpdatePlayerTarget");
		}

		internal virtual void SendSync() {
			Log.Error("Unknown command SendSync");
		}

		internal virtual void SendPlayerRespawn() {
			Log.Error("Unknown command SendPlayerRespawn");
		}

		internal virtual void SendHit(string persId, int typeId) {
			Log.Error("Unknown command SendHit");
		}

		internal virtual void SendPlayerQuitPVP() {
			Log.Error("Unknown command SendPlayerQuitPVP");
		}

		/// <summary>
		/// Unlike the other defaults this one logs nothing, so a subclass that does not override it
		/// silently sends no actions.
		/// </summary>
		protected virtual void SendActions() { }

		/// <summary>
		/// Public, unlike most commands, so code outside the assembly can call it; without an
		/// override it only logs an error.
		/// </summary>
		public virtual void Disconnect() {
			Log.Error("Unknown command Disconnect");
		}

		/// <summary>
		/// Also public; the base version does not use instanceId or islandId.
		/// </summary>
		public virtual void SendEnterPVP(string instanceId, int islandId) {
			Log.Error("Unknown command SendEnterPVP");
		}

		/// <summary>
		/// A subclass calls this when a loot spawn message arrives; with no subscribers the message
		/// is dropped without error.
		/// </summary>
		protected void ReportLootSpawn(RemoteMessageEventArgs e) {
			if(SpawnLoot != null) {
				SpawnLoot(e);
			}
		}

		/// <summary>
		/// VoxelPacketRecieved is an EventHandler, so the broadcaster itself is passed as sender
		/// along with the message.
		/// </summary>
		protected void ReportVoxelPacketRecieved(RemoteMessageEventArgs remoteMessageEventArgs) {
			if (VoxelPacketRecieved != null) {
				VoxelPacketRecieved(this, remoteMessageEventArgs);
			}
		}

		/// <summary>
		/// Same guard pattern as the other Report methods: the event fires only when at least one
		/// handler is attached.
		/// </summary>
		protected void ReportPlayerSync(RemoteMessageEventArgs e) {
			if(PlayerDataSync != null) {
				PlayerDataSync(e);
			}
		}

		/// <summary>
		/// Incoming hits and replies to this client's own hit requests go to separate events,
		/// HitReceived here and HitResponseReceived in ReportHitResponse.
		/// </summary>
		protected void ReportHit(RemoteMessageEventArgs e) {
			if (HitReceived != null) {
				HitReceived(e);
			}
		}

		protected void ReportPlayerIn(RemoteMessageEventArgs e) {
			if (PlayerIn != null) {
				PlayerIn(e);
			}
		}

		protected void ReportBattleStatsReceived(RemoteMessageEventArgs e) {
			if(OnBattleStatsReceived != null) {
				OnBattleStatsReceived(e);
			}
		}

		protected void ReportPlayerExit(RemoteMessageEventArgs e) {
			if (PlayerExit != null) {
				PlayerExit(e);
			}
		}

		protected void ReportPlayerSpawn(RemoteMessageEventArgs e) {
			if (PlayerSpawn != null) {
				PlayerSpawn(e);
			}
		}

		protected void ReportHitResponse(RemoteMessageEventArgs e) {
			if (HitResponseReceived != null) {
				HitResponseReceived(e);
			}
		}

		protected void ReportMaintenanceCheck(RemoteMessageEventArgs e) {
			if (MaintenanceCheckReceived != null) {
				MaintenanceCheckReceived(e);
			}
		}
		/// <summary>
		/// Raised with the server reply to a purchase request; handlers get the message args
		/// without any processing here.
		/// </summary>
		protected void ReportPurchaseResponse(RemoteMessageEventArgs e) {
			if (PurchaseResponseReceived != null) {
				PurchaseResponseReceived(e);
			}
		}

		protected void ReportBuyArticulReceived(RemoteMessageEventArgs e) {
			if(BuyArticulReceived != null) {
				BuyArticulReceived(e);
			}
		}

		protected void ReportAdViewReceived(RemoteMessageEventArgs e) {
			if (AdViewReceived != null) {
				AdViewReceived(e);
			}
		}

		protected void ReportBuyEnergyReceived(RemoteMessageEventArgs e) {
			if (BuyEnergyReceived != null) {
				BuyEnergyReceived(e);
			}
		}

		protected void ReportBuyPromptsReceived(RemoteMessageEventArgs e) {
			if (BuyPromptsReceived != null) {
				BuyPromptsReceived(e);
			}
		}

		/// <summary>
		/// The parameter is named actor, but it is passed on unchanged as the message args for
		/// ActorsStatusChanged.
		/// </summary>
		protected void ReportActorsStatusChanged(RemoteMessageEventArgs actor) {
			if(ActorsStatusChanged != null) {
				ActorsStatusChanged(actor);
			}
		}

		/// <summary>
		/// Packs the four values into a new VoxelStatusEventArgs, with voxelId stored as value and
		/// rotation as rot; the args object is created only when a handler exists, so a change with
		/// no listeners allocates nothing.
		/// </summary>
		protected void ReportVoxelStateChanged(int chunkIndex3D, int voxelIndex3D, ushort voxelId, byte rotation) {
			if (VoxelStatusChanged != null) {
				VoxelStatusChanged(this, new VoxelStatusEventArgs { chunkIndex3D = chunkIndex3D, voxelIndex3D = voxelIndex3D, value = voxelId, rot = rotation });
			}
		}

		/// <summary>
		/// Each timeout raises the event with a fresh EventArgs instance and this broadcaster as
		/// sender.
		/// </summary>
		protected void ReportDisonnectedByTimeout() {
			if(DisonnectedByTimeout != null) {
				DisonnectedByTimeout(this, new EventArgs());
			}
		}

		/// <summary>
		/// The list reference itself is stored in ActorsEventArgs, not a copy, so handlers and the
		/// caller share one List object and later changes by either side are visible to the other.
		/// </summary>
		protected void ReportActorsCountChanged(List<PlayerMessage> actors) {
			if(ActorsCountChanged != null) {
				ActorsCountChanged(this, new ActorsEventArgs { actors = actors });
			}
		}
	}
}
