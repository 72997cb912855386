using Interlace.Amf;

namespace RemoteData.Lua
{
    /// <summary>
    /// A level with its experience: exp inside the level and expAcc gained but not yet applied.
    /// </summary>
    public class LevelUpdateMessage : RemoteMessage
    {
        public int exp;
        public int expAcc;
        public int level;

        public override void Deserialize(AmfObject source, bool silent)
        {
            exp = GetInt(source, "exp");
            expAcc = GetInt(source, "exp_acc", true);
            level = GetInt(source, "level");
            if (!silent)
            {
                Log.Online(ToString());
            }
        }

        public override string ToString()
        {
            return string.Format("{0}: exp: {1}; expAcc: {2}; level: {3};", GetType().Name, exp, expAcc, level);
        }
    }
}
