/*
 * Represents an asynchronous task that finishes one update after Start by scheduling Complete
 * through UnityEvent.OnNextUpdate.
 */
using SolleTo.Infrastructure;
using EvriNex;

namespace EvriNex.Infrastructure
{
    public class LoadPrefabsHolderTask : SolleTo.Infrastructure.AsynchronousTask
    {
        private string holderName_;
        
        public LoadPrefabsHolderTask(string holderName)
        {
            holderName_ = holderName;
        }
        
        public override void Start()
        {
            UnityEvent.OnNextUpdate(Complete);
        }
    }
}
