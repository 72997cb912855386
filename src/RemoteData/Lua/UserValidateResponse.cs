/*
 * A reply with no payload: Deserialize reads nothing from source and only logs the fixed ToString
 * text unless silent is set.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
    public class UserValidateResponse : RemoteMessage
    {
        public UserValidateResponse() {}

        public override void Deserialize(AmfObject source, bool silent)
        {
            if (!silent)
            {
                Log.Online(ToString());
            }
        }

        public override string ToString()
        {
            return string.Format("UserValidateResponse:");
        }
    }
}
