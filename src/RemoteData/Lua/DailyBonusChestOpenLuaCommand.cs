/*
 * Builds the request to open the daily bonus chest. The command has no parameters, so Serialize
 * writes only the shared header fields and logs unless silent.
 */
using System.CodeDom;
using Interlace.Amf;
using SolleTo.Utils;

namespace RemoteData.Lua
{
	public class DailyBonusChestOpenLuaCommand : RemoteLuaCommand
	{ 
		public DailyBonusChestOpenLuaCommand()
		{
			cmd = "daily_bonus_chest_open";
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
			
			// With silent set to false the command's name is logged; the payload is built the same
			// way in both cases.
			if (!silent) Log.Online(ToString());

			return result;
		}

		public override string ToString() {
			return string.Format ("DailyBonusChestOpenLuaCommand:"); 
		}

	}
}
