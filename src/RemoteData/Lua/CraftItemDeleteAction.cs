/*
 * Packs a "craft_item_delete" action into an AMF object. Each constructor sets the item id and
 * count, plus either a slot id, a loot id with x, y and z, or nothing more. Serialize writes only
 * the optional values that were supplied, so the packet carries just the form that was used.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
	public class CraftItemDeleteAction : RemoteAction
	{
		int						artikulId;
		int						count;
		string					slotId;
		/// <summary>
		/// These are nullable so that "not given" differs from zero. Each of the four is written
		/// only when HasValue is true.
		/// </summary>
		int?					lootId;
		double?					lootX;
		double?					lootY;
		double?					lootZ;
		/// <summary>
		/// No constructor sets this field, so a caller must assign it before Serialize for
		/// building_ref to be sent.
		/// </summary>
		public string			buildingRef;
		
		public CraftItemDeleteAction(int artikulId, int count, string slotId)
		{
			this.artikulId = artikulId;
			this.count = count;
			this.slotId = slotId;
			
			action = "craft_item_delete";
		}
		
		public CraftItemDeleteAction(int artikulId, int count, int? lootId, double? lootX, double? lootY, double? lootZ)
		{
			this.artikulId = artikulId;
			this.count = count;
			this.lootId = lootId;
			this.lootX = lootX;
			this.lootY = lootY;
			this.lootZ = lootZ;
			
			action = "craft_item_delete";
		}
		
		public CraftItemDeleteAction(int artikulId, int count)
		{
			this.artikulId = artikulId;
			this.count = count;
			
			action = "craft_item_delete";
		}
		
		public override AmfObject Serialize(bool silent = false)
		{
			// Starts from a new, empty AmfObject, so the packet holds only the keys added below.
			AmfObject remoteLuaAction = new AmfObject();
			
			remoteLuaAction.Properties["artikul_id"] = artikulId;
			remoteLuaAction.Properties["cnt"] = count;
			
			if (slotId != null)
			{
				remoteLuaAction.Properties["slot_id"] = slotId;
			}
			
			if (lootId.HasValue)
			{
				remoteLuaAction.Properties["loot_id"] = lootId;
			}
			
			if (lootX.HasValue)
			{
				remoteLuaAction.Properties["loot_x"] = lootX;
			}
			
			if (lootY.HasValue)
			{
				remoteLuaAction.Properties["loot_y"] = lootY;
			}
			
			if (lootZ.HasValue)
			{
				remoteLuaAction.Properties["loot_z"] = lootZ;
			}
			
			if (buildingRef != null)
			{
				remoteLuaAction.Properties["building_ref"] = buildingRef;
			}

			remoteLuaAction.Properties["action"] = action;
			
			if (!silent)
			{
				Log.Online(ToString());
			}
			
			return remoteLuaAction;
		}

		public override string ToString()
		{
			return string.Format("CraftItemDeleteAction: artikulId: {0}; count: {1}; slotId: {2}; lootId: {3}; lootX: {4}; lootY: {5}; lootZ: {6}; buildingRef: {7};", 
			                     artikulId, count, slotId, lootId, lootX, lootY, lootZ, buildingRef);
		}
	}
}
