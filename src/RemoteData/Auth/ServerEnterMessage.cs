using Interlace.Amf;

namespace RemoteData.Auth
{
    /// <summary>
    /// url is the Lua server of the entered server; chat_ip and chat_tcp_port may be absent.
    /// </summary>
    public class ServerEnterMessage : RemoteMessage
    {
        public string url;
        public string chatIp;
        public int chatTcpPort;

        public override void Deserialize(AmfObject source, bool silent)
        {
            url = GetString(source, "url");
            chatIp = GetString(source, "chat_ip", true);
            chatTcpPort = GetInt(source, "chat_tcp_port", true);
            if (!silent)
            {
                Log.Online("ServerEnterMessage: url: {0}; chatIp: {1}; chatTcpPort: {2};", url, chatIp, chatTcpPort);
            }
        }
    }
}
