using Interlace.Amf;
using RemoteData;

/// <summary>
/// A slot's new contents in a reply that changed it (purchase, chest, level-up...).
/// </summary>
public class SlotUpdateMessage : RemoteMessage
{
    public string slotId;
    public int artikulId;
    public int count;
    public int wear;

    public override void Deserialize(AmfObject source, bool silent)
    {
        slotId = GetString(source, "slot_id");
        artikulId = GetInt(source, "artikul_id");
        count = GetInt(source, "cnt");
        wear = GetInt(source, "wear", true);
    }

    public override string ToString()
    {
        return string.Format("SlotUpdateMessage: slotId: {0}; artikulId: {1}; count: {2}; wear: {3};", slotId, artikulId, count, wear);
    }
}
