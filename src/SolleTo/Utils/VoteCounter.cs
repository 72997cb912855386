using System.Collections.Generic;

namespace SolleTo.Utils
{
    /// <summary>
    /// Several parties vote on one switch: it stands at mainAnchor while any of them votes for
    /// mainAnchor, and at the other value otherwise. Each party keeps its vote until it changes it.
    /// </summary>
    public class VoteCounter
    {
        public bool mainAnchor;

        private readonly HashSet<object> anchored_ = new HashSet<object>();

        public bool SetEnable(object applicant, bool enable)
        {
            if (enable == mainAnchor)
            {
                anchored_.Add(applicant);
            }
            else
            {
                anchored_.Remove(applicant);
            }
            return anchored_.Count > 0 ? mainAnchor : !mainAnchor;
        }
    }
}
