using Interlace.Amf;

namespace RemoteData.Lua
{
    /// <summary>
    /// Kills counted toward the assassin chest.
    /// </summary>
    public class AssassinChestMessage : RemoteMessage
    {
        public int kills;

        public override void Deserialize(AmfObject source, bool silent)
        {
            kills = GetInt(source, "kills");
        }
    }
}
