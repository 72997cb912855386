/*
 * Builds the request for a level up. It has no arguments, so the payload is only the command name
 * plus the inherited timestamp, signature, user, character and session values.
 */
using System.CodeDom;
using Interlace.Amf;
using SolleTo.Utils;


namespace RemoteData.Lua
{
	public class LevelupLuaCommand : RemoteLuaCommand
	{ 
		public LevelupLuaCommand()
		{
			// This name is what tells this request apart, since all its other fields are shared.
			cmd = "levelup";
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
			return string.Format ("LevelupLuaCommand:"); 
		}
	}
}
