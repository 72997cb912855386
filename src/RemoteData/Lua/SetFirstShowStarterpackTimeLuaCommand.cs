/*
 * Builds the set_first_show_starterpack_time request. Serialize writes the shared cmd, ts, sig,
 * user_id, pers_id and sid fields plus starterpack_id, and logs unless silent.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
	public class SetFirstShowStarterpackTimeLuaCommand : RemoteLuaCommand
	{
		private int starterpackId;
		
		public SetFirstShowStarterpackTimeLuaCommand(int starterpackId)
		{
			this.starterpackId = starterpackId;
			cmd = "set_first_show_starterpack_time";
		}

		public override AmfObject Serialize(bool silent = false)
		{
			AmfObject obj = GetAmfObject();

			obj.Properties["cmd"] = (AmfDataStruct)cmd;
			obj.Properties["ts"] = (AmfDataStruct)ts;
			obj.Properties["sig"] = (AmfDataStruct)sig;
			obj.Properties["user_id"] = (AmfDataStruct)userId;
			obj.Properties["pers_id"] = (AmfDataStruct)persId;
			obj.Properties["sid"] = (AmfDataStruct)sid;

			// starterpack_id is written after the shared fields, not before them as in the sibling
			// commands.
			obj.Properties["starterpack_id"] = (AmfDataStruct)starterpackId;

			if (!silent)
				Log.Online(ToString());

			return obj;
		}

		/// <summary>
		/// The log text is fixed and does not include starterpackId.
		/// </summary>
		public override string ToString()
		{
			return "SetFirstShowStarterpackTime";
		}
	}
}
