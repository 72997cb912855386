using Interlace.Amf;

namespace RemoteData.Socket
{
    /// <summary>
    /// The match results: a flat top or one per team, team totals, rewards and, in hide-and-seek, the
    /// last hider.
    /// </summary>
    public class InstanceTopMessage : RemoteMessage
    {
        public TopMessage[] top;
        public TeamTopMessage[] teamTop;
        public TeamDataMessage[] teamData;
        public TopRewardMessage[] topRewards;
        public string lastHider;

        public override void Deserialize(AmfObject source, bool silent)
        {
            top = GetArray<TopMessage>(source, "top", true);
            teamTop = GetArray<TeamTopMessage>(source, "team_top", true);
            teamData = GetArray<TeamDataMessage>(source, "team_data", true);
            topRewards = GetArray<TopRewardMessage>(source, "top_rewards");
            lastHider = GetString(source, "last_hider", true);
            if (!silent)
            {
                Log.Online(ToString());
            }
        }

        public override string ToString()
        {
            return string.Format("InstanceTopMessage: lastHider: {0};", lastHider);
        }
    }
}
