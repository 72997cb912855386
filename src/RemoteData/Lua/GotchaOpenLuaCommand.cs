/*
 * Builds the request to open a gotcha by id. The id is set once in the constructor and sent along
 * with the shared header fields.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
	public class GotchaOpenLuaCommand : RemoteLuaCommand
	{
		private int gotchaId;

		public GotchaOpenLuaCommand (int gotchaId)
		{
			this.gotchaId = gotchaId;
			cmd = "gotcha_open";
		}

		public override AmfObject Serialize (bool silent = false)
		{
			AmfObject result = GetAmfObject();
			
			// The id is written before the header fields; each key is set once, so the order does
			// not change the contents.
			result.Properties ["gotcha_id"] = gotchaId;
			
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
			// The log line includes the id, so it can be matched against the server's response.
			return string.Format ("GotchaOpenLuaCommand: gotchaId: {0};", gotchaId);
		}
	}
}
