/*
 * Builds the request to buy energy. It has no parameters beyond the inherited identity and
 * signature fields, which Serialize copies into an AMF object and logs unless silent.
 */
using System.CodeDom;
using Interlace.Amf;
using SolleTo.Utils;


namespace RemoteData.Lua
{
	public class BuyEnergyLuaCommand : RemoteLuaCommand
	{ 
		public BuyEnergyLuaCommand()
		{
			cmd = "buy_energy";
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

			
			// Passing silent as true suppresses only the log call, not any of the properties.
			if (!silent) 
				Log.Online (ToString ());
			
			return result;
		}

		public override string ToString() {
			return string.Format ("BuyEnergyLuaCommand:"); 
		}
	}
}
