/*
 * Builds the request to buy a slots kit. It has no arguments, so the payload is only the shared
 * header fields.
 */
using System.CodeDom;
using Interlace.Amf;
using SolleTo.Utils;


namespace RemoteData.Lua
{
	public class BuySlotsKitLuaCommand : RemoteLuaCommand
	{ 
		public BuySlotsKitLuaCommand()
		{
			// This value reaches the server as "cmd" and is the only part that tells this request
			// apart from the other empty commands.
			cmd = "buy_slots_kit";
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
			
			if (!silent) 
				Log.Online (ToString ());

			return result;
		}

		public override string ToString() {
			return string.Format ("BuySlotsKitLuaCommand:"); 
		}
	}
}
