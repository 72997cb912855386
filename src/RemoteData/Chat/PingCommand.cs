/*
 * Builds the chat "ping" request as an AMF object that carries only cmd, ts and sig, and logs its
 * ToString text unless silent is true.
 */
using Interlace.Amf;

namespace RemoteData.Chat
{
	public class PingCommand : RemoteCommand
	{
		public PingCommand()
		{
			cmd = "ping";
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
			return string.Format("ChatPingCommand:");
		}
	}
}
