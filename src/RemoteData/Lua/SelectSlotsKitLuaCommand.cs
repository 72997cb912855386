/*
 * Builds the select_slots_kit request. The constructor stores the kit slot id and sets cmd.
 * Serialize writes kit_slot_id and the shared cmd, ts, sig, user_id, pers_id and sid values into
 * one AMF object.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
	public class SelectSlotsKitLuaCommand : RemoteLuaCommand
	{
		private int kitSlotId;
		
		public SelectSlotsKitLuaCommand(int kitSlotId)
		{
			this.kitSlotId = kitSlotId;
			// Serialize sends this value under the cmd key.
			cmd = "select_slots_kit";
		}

		public override AmfObject Serialize(bool silent = false)
		{
			AmfObject obj = GetAmfObject();

			obj.Properties["kit_slot_id"] = (AmfDataStruct)kitSlotId;

			obj.Properties["cmd"] = (AmfDataStruct)cmd;
			obj.Properties["ts"] = (AmfDataStruct)ts;
			obj.Properties["sig"] = (AmfDataStruct)sig;
			obj.Properties["user_id"] = (AmfDataStruct)userId;
			obj.Properties["pers_id"] = (AmfDataStruct)persId;
			obj.Properties["sid"] = (AmfDataStruct)sid;

			// Logging happens only after every property is set.
			if (!silent)
				Log.Online(ToString());

			return obj;
		}

		public override string ToString()
		{
			return string.Format("SelectSlotsKitLuaCommand: kitSlotId: {0};", kitSlotId);
		}
	}
}
