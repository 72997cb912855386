/*
 * A singleton that turns on manager debug output in test-content builds. Once data has loaded, it
 * queues the move to the logic-loaded phase, and on reaching that phase it logs the manager's
 * debug info.
 */
namespace SolleTo.Infrastructure
{
    using UnityEngine;

    public static partial class SingletonManagerCore {
    public class Slowpoke : Singleton
    {
        public Slowpoke()
        {
            if (CompileConstants.CONTENT_IS_TEST)
            {
                SingletonManager.debug = true;
            }
        }

        public override void OnDataLoaded()
        {
            var queueManager = SingletonManager.Get<QueueManager>();

            queueManager.AddTask(() => { SingletonManager.InitiatePhase(SingletonPhase.LogicLoaded); });

            // This task is added after the phase-change task. It unloads unreferenced assets, then
            // forces a managed garbage collection.
            queueManager.AddTask(() => {
                                     Resources.UnloadUnusedAssets();
                                     System.GC.Collect();
                                 });
        }

        public override void OnLogicLoaded()
        {
            Log.Info(SingletonManagerDebug.GetDebugInfo());
        }
    }
}
}
