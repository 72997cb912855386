using Interlace.Amf;

namespace RemoteData.Lua
{
    /// <summary>
    /// A chest slot holding a chest (an article); startTime is when unlocking began, 0 if not.
    /// </summary>
    public class ChestSlotsMessage : RemoteMessage
    {
        public int slotId;
        public int artikulId;
        public double startTime;

        public override void Deserialize(AmfObject source, bool silent)
        {
            slotId = GetInt(source, "slot_id");
            artikulId = GetInt(source, "artikul_id");
            startTime = GetDouble(source, "start_time", true);
        }
    }
}
