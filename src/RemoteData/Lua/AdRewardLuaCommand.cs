/*
 * Serializes the "ad_reward" Lua request, which has no parameters of its own. Only the inherited
 * cmd, ts, sig, user_id, pers_id and sid values are written.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
	public class AdRewardLuaCommand : RemoteLuaCommand
	{
		public AdRewardLuaCommand()
		{
			cmd = "ad_reward";
		}
		
		public override AmfObject Serialize(bool silent = false)
		{
			AmfObject remoteLuaCommand = GetAmfObject();
			
			remoteLuaCommand.Properties["cmd"] = cmd;
			remoteLuaCommand.Properties["ts"] = ts;
			remoteLuaCommand.Properties["sig"] = sig;
			remoteLuaCommand.Properties["user_id"] = userId;
			remoteLuaCommand.Properties["pers_id"] = persId;
			remoteLuaCommand.Properties["sid"] = sid;
			
			// When silent keeps its default of false, the ToString text goes to Log.Online.
			if (!silent)
			{
				Log.Online(ToString());
			}
			
			return remoteLuaCommand;
		}

		public override string ToString()
		{
			return string.Format("AdRewardLuaCommand:");
		}
	}
}
