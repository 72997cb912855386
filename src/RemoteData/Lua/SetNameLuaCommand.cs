/*
 * Builds the set_name request. Serialize puts the stored name under the name key, next to the
 * shared cmd, ts, sig, user_id, pers_id and sid fields, and returns the AMF object.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
	public class SetNameLuaCommand : RemoteLuaCommand
	{
		private string name;
		
		public SetNameLuaCommand(string name)
		{
			this.name = name;
			cmd = "set_name";
		}

		public override AmfObject Serialize(bool silent = false)
		{
			AmfObject obj = GetAmfObject();

			obj.Properties["name"] = (AmfDataStruct)name;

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
			// The log line includes the name as given.
			return string.Format("SetNameLuaCommand: name: {0};", name);
		}
	}
}
