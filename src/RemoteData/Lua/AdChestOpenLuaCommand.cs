/*
 * Describes the "ad_chest_open" Lua request. The constructor fixes the command name and the chest
 * number, and Serialize copies them into an AMF object along with the inherited ts, sig, user_id,
 * pers_id and sid values.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
	public class AdChestOpenLuaCommand : RemoteLuaCommand
	{
		/// <summary>
		/// Sent unchanged as the "number" property. No range is checked here.
		/// </summary>
		int					number;
		
		public AdChestOpenLuaCommand(int number)
		{
			cmd = "ad_chest_open";
			this.number = number;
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
			remoteLuaCommand.Properties["number"] = number;
			
			if (!silent)
			{
				Log.Online(ToString());
			}
			
			return remoteLuaCommand;
		}

		public override string ToString()
		{
			return string.Format("AdChestOpenLuaCommand:");
		}
	}
}
