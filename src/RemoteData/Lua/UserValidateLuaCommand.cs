/*
 * Builds the user_validate request. It has no fields of its own, so Serialize writes only the
 * shared cmd, ts, sig, user_id, pers_id and sid values and logs unless silent.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
	public class UserValidateLuaCommand : RemoteLuaCommand
	{
		
		public UserValidateLuaCommand()
		{
			cmd = "user_validate";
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
			// string.Format with no placeholders returns the text unchanged.
			return string.Format("UserValidateLuaCommand:");
		}
	}
}
