using Interlace.Amf;

namespace RemoteData
{
    /// <summary>
    /// The character's main data in a sync: name, skin, flag bits (PLAYERFLAG) and the current
    /// slots kit.
    /// </summary>
    public class PlayerMainMessage : RemoteMessage
    {
        public string name;
        public int skinId;
        public int flags;
        public int curSlotKitId;

        public override void Deserialize(AmfObject source, bool silent)
        {
            name = GetString(source, "name", true);
            skinId = GetInt(source, "skin_id", true);
            flags = GetInt(source, "flags", true);
            curSlotKitId = GetInt(source, "cur_slot_kit_id", true);
        }
    }
}
