/*
 * A reply type with no fields and no Deserialize or ToString of its own.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
    public class SetFirstShowStarterpackTimeResponse : RemoteMessage
    {
        public SetFirstShowStarterpackTimeResponse() { }
    }
}
