/*
 * Asks for another player's island chunks. The constructor stores otherPersId and the command
 * name, and Serialize sends that id as "other_pers_id" alongside cmd, ts and sig.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
	public class OtherPlayerIslandChunksCommand : RemoteCommand
	{
		string otherPersId;
		
		public OtherPlayerIslandChunksCommand(string otherPersId)
		{
			this.otherPersId = otherPersId;
			
			cmd = "other_player_island_chunks";
		}
		
		public override AmfObject Serialize(bool silent = false)
		{
			AmfObject packet = GetAmfObject();
			packet.Properties["other_pers_id"] = otherPersId;
			packet.Properties["cmd"] = cmd;
			packet.Properties["ts"] = ts;
			packet.Properties["sig"] = sig;
			
			if (!silent)
			{
				Log.Online(ToString());
			}
			
			return packet;
		}

		public override string ToString()
		{
			// The id appears in the logged text.
			return string.Format("OtherPlayerIslandChunksCommand: otherPersId: {0};", otherPersId);
		}
	}
}
