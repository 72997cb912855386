using Interlace.Amf;

namespace RemoteData.Chat
{
    /// <summary>
    /// One chat line: who wrote it, the text, and its time (ts orders the lines). In
    /// hide-and-seek matches (hideNSeek) senders are not shown.
    /// </summary>
    public class ChatMessageMessage : RemoteMessage
    {
        public static bool hideNSeek;

        public string persId;
        public string name;
        public string text;
        public double timestamp;
        public double ts;

        public override void Deserialize(AmfObject source, bool silent)
        {
            persId = GetString(source, "pers_id");
            name = GetString(source, "name", true);
            text = GetString(source, "text");
            timestamp = GetDouble(source, "timestamp", true);
            ts = GetDouble(source, "ts", true);
        }

        public override string ToString()
        {
            return hideNSeek ? text : string.Format("{0}: {1}", name, text);
        }
    }
}
