/*
 * Builds the request for the available starter packs. It passes a fight count taken from the
 * constructor, next to the shared header fields, and logs unless silent.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
	public class GetStarterpacksLuaCommand: RemoteLuaCommand
	{
		private int fightCount;

		public GetStarterpacksLuaCommand (int fightCount)
		{
			this.fightCount = fightCount;
			cmd = "get_starterpacks";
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
			
			// The count is the only request-specific value. It is sent as the int it was built
			// with, under "fight_count".
			result.Properties ["fight_count"] = fightCount;
			
			if (!silent) 
				Log.Online (ToString ());
			
			return result;
		}

		public override string ToString ()
		{
			return "GetStarterpacks";
		}
	}
}
