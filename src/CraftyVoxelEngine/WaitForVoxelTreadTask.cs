/*
 * Polls a VoxelCore each time a helper component on a persistent GameObject raises NullEvent. Once
 * the core reports finished, it disposes the core, destroys the helper object and completes the
 * task.
 */
using UnityEngine;
using SolleTo.Infrastructure;

namespace CraftyVoxelEngine
{
    public class WaitForVoxelTreadTask : AsynchronousTask
    {
        private VoxelCore core_;
        private UnityEventComponent unityEvent_;

        public WaitForVoxelTreadTask(VoxelCore core)
        {
            this.core_ = core;
        }

        public override void Start()
        {
            var gameObject = new GameObject();
            // Kept across scene loads so polling survives until the core finishes.
            GameObject.DontDestroyOnLoad(gameObject);

            this.unityEvent_ = gameObject.AddComponent<UnityEventComponent>();
            this.unityEvent_.NullEvent += this.TestCoreAndDestroy;
        }

        public void TestCoreAndDestroy(UnityEventType type)
        {
            var isFinished = this.core_.isFinished;
            if (isFinished)
            {
                this.core_.Dispose();
                GameObject.Destroy(this.unityEvent_.gameObject);

                this.Complete();
            }
        }
    }
}
