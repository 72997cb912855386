/*
 * Reads what one player earned from an AMF object: the id, experience as a double, and any bonus
 * items under "bonus_items". It logs the id and experience unless silent is set.
 */
using Interlace.Amf;

namespace RemoteData.Socket
{
    /// <summary>
    /// What a player earned in the match.
    /// </summary>
    public class TopRewardMessage : RemoteMessage
    {
        public string persId;
        public double exp;
        public BonusItemMessage[] bonusItems;

        public override void Deserialize(AmfObject source, bool silent)
        {
            persId = GetString(source, "pers_id");
            exp = GetDouble(source, "exp", true);
            bonusItems = GetArray<BonusItemMessage>(source, "bonus_items", true);
            if (!silent)
            {
                Log.Online(ToString());
            }
        }

        public override string ToString()
        {
            // The bonus items are not included in this log line.
            return string.Format("TopRewardMessage: persId: {0}; exp: {1};", persId, exp);
        }
    }
}
