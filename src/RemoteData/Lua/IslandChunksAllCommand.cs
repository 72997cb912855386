/*
 * Builds the parameterless "island_chunks_all" request. Serialize writes the command name with the
 * inherited ts and sig, and logs the ToString text unless silent is true.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
	public class IslandChunksAllCommand : RemoteCommand
	{
		public IslandChunksAllCommand()
		{
			cmd = "island_chunks_all";
		}
		
		public override AmfObject Serialize(bool silent = false)
		{
			AmfObject packet = GetAmfObject();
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
			return string.Format("IslandChunksAllCommand:");
		}
	}
}
