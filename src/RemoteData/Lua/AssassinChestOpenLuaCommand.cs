/*
 * Builds the request that asks the server to open the assassin chest. It carries no data of its
 * own, only the inherited command, timestamp, signature, user, character and session fields,
 * written into an AMF object.
 */
using System.CodeDom;
using Interlace.Amf;
using SolleTo.Utils;

namespace RemoteData.Lua
{
	public class AssassinChestOpenLuaCommand : RemoteLuaCommand
	{ 
		public AssassinChestOpenLuaCommand()
		{
			// The command name is fixed here, and Serialize sends it under the "cmd" key.
			cmd = "assassin_chest_open";
		}

		public override AmfObject Serialize(bool silent = false)
		{
			AmfObject result = GetAmfObject();

			result.Properties["cmd"] = cmd;
			result.Properties["ts"] = ts;
			result.Properties["sig"] = sig;
			result.Properties["user_id"] = userId;
			result.Properties["pers_id"] = persId;
			result.Properties["sid"] = sid;
			
			// The silent flag only skips this log line; the returned object is the same either
			// way.
			if (!silent) 
				Log.Online (ToString ());
			
			return result;
		}

		public override string ToString() {
			return string.Format ("AssassinChestOpenLuaCommand:"); 
		}
	}
}
