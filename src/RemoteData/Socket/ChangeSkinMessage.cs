/*
 * Reads a skin change: pers_id names the player and skin_id the new skin, and both are logged
 * unless the caller asked for silence.
 */
using Interlace.Amf;

namespace RemoteData.Socket
{
    public class ChangeSkinMessage : RemoteMessage
    {
        public string persId;
        public int skinId;

        public override void Deserialize(AmfObject source, bool silent)
        {
            persId = GetString(source, "pers_id");
            skinId = GetInt(source, "skin_id");
            // The silent flag only suppresses logging; the fields are filled either way.
            if (!silent)
            {
                Log.Online(ToString());
            }
        }

        public override string ToString()
        {
            return string.Format("ChangeSkinMessage: persId: {0}; skinId: {1};", persId, skinId);
        }
    }
}
