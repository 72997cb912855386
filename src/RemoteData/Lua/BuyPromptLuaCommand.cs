/*
 * Builds the request to buy a prompt. It sends nothing but the command name and the inherited
 * timestamp, signature, user, character and session values.
 */
using System.CodeDom;
using Interlace.Amf;
using SolleTo.Utils;


namespace RemoteData.Lua
{
	public class BuyPromptLuaCommand : RemoteLuaCommand
	{ 
		public BuyPromptLuaCommand()
		{
			cmd = "buy_prompt";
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

		/// <summary>
		/// string.Format with no placeholders returns the literal unchanged, so the log shows only
		/// the class name.
		/// </summary>
		public override string ToString() {
			return string.Format ("BuyPromptLuaCommand:"); 
		}
	}
}
