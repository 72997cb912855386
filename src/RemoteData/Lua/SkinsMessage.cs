using Interlace.Amf;

namespace RemoteData.Lua
{
    /// <summary>
    /// A skin the player owns.
    /// </summary>
    public class SkinsMessage : RemoteMessage
    {
        public int skinId;

        public override void Deserialize(AmfObject source, bool silent)
        {
            skinId = GetInt(source, "skin_id");
        }
    }
}
