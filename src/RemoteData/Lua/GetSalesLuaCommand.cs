/*
 * Builds the request that fetches the current sales. It has no arguments and sends only the
 * command name plus the inherited header fields.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
	public class GetSalesLuaCommand: RemoteLuaCommand
	{
		public GetSalesLuaCommand ()
		{
			cmd = "get_sales";
		}

		public override AmfObject Serialize (bool silent = false)
		{
			AmfObject result = GetAmfObject();
			
			result.Properties ["cmd"] = cmd;
			result.Properties ["ts"] = ts;
			result.Properties ["sig"] = sig;
			result.Properties ["user_id"] = userId;
			result.Properties ["pers_id"] = persId;
			result.Properties ["sid"] = sid;
			
			if (!silent) 
				Log.Online (ToString ());
			
			return result;
		}
		
		public override string ToString ()
		{
			// The log text differs from the class name and has no details, since the command has
			// no data to show.
			return "GetSalesCommand";
		}
	}
}
