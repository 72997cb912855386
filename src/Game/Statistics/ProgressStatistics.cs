/*
 * Base for statistics singletons that send numeric events through HttpStatisticsOnline, letting
 * each event id through at most once per instance.
 */
using System.Collections.Generic;
using SolleTo.Infrastructure;
using CraftyNetworkEngine.Statistics;

namespace Game.Statistics
{
    public abstract class ProgressStatistics : PermanentSingleton
    {
        #region Members
        private Dictionary<int, bool> envents_;

        private HttpStatisticsOnline httpStatisticsOnline_;
        #endregion Members

        #region Constructor
        protected ProgressStatistics()
        {

        }
        #endregion Constructor

        #region Init
        public override void Init()
        {
            // Created in Init, so Send must not be called before Init runs, and any subclass that
            // overrides Init must call base.Init.
            envents_ = new Dictionary<int, bool>();
            SingletonManager.Get(out httpStatisticsOnline_);
        }
        #endregion Init

        #region Methods
        protected void Send(int eventId, bool sendDelay = false)
        {
            // Only the key matters, since the stored true is never read. A repeated id is dropped
            // without any message.
            if (envents_.ContainsKey(eventId) == false)
            {
                envents_[eventId] = true;
                httpStatisticsOnline_.SendEventCommand(eventId, sendDelay); 
            }
        }
        #endregion Methods
    }
}
