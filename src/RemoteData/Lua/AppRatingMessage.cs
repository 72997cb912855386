using Interlace.Amf;

namespace RemoteData.Lua
{
    /// <summary>
    /// The player's answers to the rating prompt: refusals so far, the last refusal's time,
    /// whether refused for good (1), and the time a rating was rewarded (0 if never).
    /// </summary>
    public class AppRatingMessage : RemoteMessage
    {
        public int refusalCount;
        public double refusalTime;
        public int refusalForever;
        public double rewardTime;

        public override void Deserialize(AmfObject source, bool silent)
        {
            refusalCount = GetInt(source, "refusal_count", true);
            refusalTime = GetDouble(source, "refusal_time", true);
            refusalForever = GetInt(source, "refusal_forever", true);
            rewardTime = GetDouble(source, "reward_time", true);
        }
    }
}
