/*
 * Builds the wear_levelup request, which has no extra parameters. Serialize writes only the shared
 * cmd, ts, sig, user_id, pers_id and sid values into an AMF object.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
	public class WearLevelupLuaCommand : RemoteLuaCommand
	{
		
		public WearLevelupLuaCommand()
		{
			cmd = "wear_levelup";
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

			if (!silent)
				Log.Online(ToString());

			return obj;
		}

		public override string ToString()
		{
			// The log text is fixed because the command holds no data of its own.
			return string.Format("WearLevelupLuaCommand:");
		}
	}
}
