using Interlace.Amf;

namespace RemoteData.Lua
{
    /// <summary>
    /// One inventory slot: the article in it, its count and wear; tmp above 0 marks a temporary
    /// item.
    /// </summary>
    public class SlotMessage : RemoteMessage
    {
        public string slotId;
        public int artikulId;
        public int count;
        public int wear;
        public int tmp;

        public override void Deserialize(AmfObject source, bool silent)
        {
            slotId = GetString(source, "slot_id");
            artikulId = GetInt(source, "artikul_id");
            count = GetInt(source, "cnt");
            wear = GetInt(source, "wear", true);
            tmp = GetInt(source, "tmp", true);
        }

        public override string ToString()
        {
            return string.Format("{0}: slotId: {1}; artikulId: {2}; count: {3}; wear: {4}; tmp: {5};", GetType().Name, slotId, artikulId, count, wear, tmp);
        }
    }
}
