/*
 * Reads a chat channel. Only id is required, so a missing name gives null, a missing type gives 0,
 * and missing messages gives null rather than an empty array.
 */
using Interlace.Amf;

namespace RemoteData.Chat
{
    /// <summary>
    /// A chat channel with its recent lines.
    /// </summary>
    public class ChannelMessage : RemoteMessage
    {
        public string id;
        public string name;
        public int type;
        public ChatMessageMessage[] messages;

        public override void Deserialize(AmfObject source, bool silent)
        {
            id = GetString(source, "id");
            name = GetString(source, "name", true);
            type = GetInt(source, "type", true);
            messages = GetArray<ChatMessageMessage>(source, "messages", true);
        }
    }
}
