using System;
using SolleTo.Infrastructure;
using UnityEngine;

namespace CraftyVoxelEngine
{
    /// <summary>
    /// Holds the queue until the island map is in the grid, or at most duration seconds when
    /// duration is above 0. Started is raised when the wait begins.
    /// </summary>
    public class WaitForVoxelEngineTask : AsynchronousTask
    {
        public event Action Started;

        public float duration;

        private UnityEvent unityEvent_;
        private VoxelEngine voxelEngine_;
        private float startTime_;

        public override void Start()
        {
            SingletonManager.Get(out unityEvent_);
            SingletonManager.Get(out voxelEngine_);
            startTime_ = Time.time;
            Started?.Invoke();
            unityEvent_.Subscribe(UnityEventType.Update, Test);
        }

        private void Test()
        {
            if (!voxelEngine_.Manager.Loaded && (duration <= 0f || Time.time - startTime_ < duration)) return;
            unityEvent_.Unsubscribe(UnityEventType.Update, Test);
            Complete();
        }
    }
}
