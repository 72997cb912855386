using System;
using System.Diagnostics;

namespace SolleTo.Infrastructure
{
    /// <summary>
    /// The state's UnityEvent in the editor: it also logs each handler that takes longer than
    /// slowHandlerMs.
    /// </summary>
    public class UnityEventDebug : UnityEvent
    {
        public double slowHandlerMs = 10;

        private readonly Stopwatch stopwatch_ = new Stopwatch();

        protected override void Invoke(UnityEventType type, Action action)
        {
            stopwatch_.Restart();
            action();
            stopwatch_.Stop();
            if (stopwatch_.Elapsed.TotalMilliseconds > slowHandlerMs)
            {
                Log.Warning("[UnityEventDebug] {0} handler {1}.{2} took {3:0.0} ms", type, action.Method.DeclaringType, action.Method.Name, stopwatch_.Elapsed.TotalMilliseconds);
            }
        }
    }
}
