using System.Collections.Generic;

namespace Game
{
    /// <summary>
    /// An analytics tracker StatisticsManager hands every event to.
    /// </summary>
    public interface IStatistic
    {
        void SendEvent(string eventName, Dictionary<string, object> eventParams = null, float? eventValue = null);
    }
}
