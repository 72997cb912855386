/*
 * Builds the slot_select request. The slot id is kept as a string and written under slot_id,
 * together with the shared cmd, ts, sig, user_id, pers_id and sid fields, then logged unless
 * silent.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
	public class SlotSelectLuaCommand : RemoteLuaCommand
	{
		/// <summary>
		/// A string here, unlike the integer id used by SelectSlotsKitLuaCommand.
		/// </summary>
		private string slotId;
		
		public SlotSelectLuaCommand(string slotId)
		{
			this.slotId = slotId;
			cmd = "slot_select";
		}

		public override AmfObject Serialize(bool silent = false)
		{
			AmfObject obj = GetAmfObject();

			obj.Properties["slot_id"] = (AmfDataStruct)slotId;

			obj.Properties["cmd"] = (AmfDataStruct)cmd;
			obj.Properties["ts"] = (AmfDataStruct)ts;
			obj.Properties["sig"] = (AmfDataStruct)sig;
			obj.Properties["user_id"] = (AmfDataStruct)userId;
			obj.Properties["pers_id"] = (AmfDataStruct)persId;
			obj.Properties["sid"] = (AmfDataStruct)sid;

			if (!silent)
				Log.Online(ToString());

			return obj;
		}

		public override string ToString()
		{
			return string.Format("SlotSelectLuaCommand: slotId: {0};", slotId);
		}
	}
}
