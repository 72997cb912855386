/*
 * Packs a "slot_move" action carrying an item id, a source slot id, a target slot id and a count.
 * Unlike CraftItemDeleteAction, it starts from GetAmfObject and writes every field without a null
 * check.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
	public class SlotMoveAction : RemoteAction
	{
		int						artikulId;
		string					fromSlotId;
		string					toSlotId;
		int						count;
		
		public SlotMoveAction(int artikulId, string fromSlotId, string toSlotId, int count)
		{
			this.artikulId = artikulId;
			this.fromSlotId = fromSlotId;
			this.toSlotId = toSlotId;
			this.count = count;
			
			action = "slot_move";
		}
		
		public override AmfObject Serialize(bool silent = false)
		{
			AmfObject remoteLuaAction = GetAmfObject();
			
			remoteLuaAction.Properties["artikul_id"] = artikulId;
			remoteLuaAction.Properties["from_slot_id"] = fromSlotId;
			remoteLuaAction.Properties["to_slot_id"] = toSlotId;
			remoteLuaAction.Properties["cnt"] = count;
			
			remoteLuaAction.Properties["action"] = action;
			
			if (!silent)
			{
				Log.Online(ToString());
			}
			
			return remoteLuaAction;
		}

		public override string ToString()
		{
			// The logged text lists all four values, so a move can be traced in the Log.Online
			// output whenever silent is false.
			return string.Format("SlotMoveAction: artikulId: {0}; fromSlotId: {1}; toSlotId: {2}; count: {3};", artikulId, fromSlotId, toSlotId, count);
		}
	}
}
