/*
 * Builds the request to buy a starter pack. It sends the pack id and a show time after the shared
 * header fields, and logs unless silent.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
	public class BuyStarterpackLuaCommand : RemoteLuaCommand
	{
		private int starterpackId;
		/// <summary>
		/// Stored as given, with no range check; for example 0 is sent as 0.
		/// </summary>
		private int firstShowTime;

		public BuyStarterpackLuaCommand (int starterpackId, int firstShowTime)
		{
			this.starterpackId = starterpackId;
			this.firstShowTime = firstShowTime;
			cmd = "buy_starterpack";
		}

		public override AmfObject Serialize (bool silent = false)
		{
			AmfObject result = GetAmfObject ();
			
			result.Properties ["cmd"] = cmd;
			result.Properties ["ts"] = ts;
			result.Properties ["sig"] = sig;
			result.Properties ["user_id"] = userId;
			result.Properties ["pers_id"] = persId;
			result.Properties ["sid"] = sid;
			
			result.Properties ["starterpack_id"] = starterpackId;
			// The field goes out under the key "show_time", not a name matching firstShowTime.
			result.Properties ["show_time"] = firstShowTime;
			
			if (!silent) 
				Log.Online (ToString ());
			
			return result;
		}

		public override string ToString ()
		{
			return "BuyStarterpack";
		}
	}
}
