/*
 * Keeps error timestamps in a sliding window. Each PushError records Time.time, drops entries
 * older than period seconds and, once the window holds criticalAmount entries, empties it and then
 * raises CriticalAmountReached.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SolleTo.Utils
{
    /// <summary>
    /// Counts errors and raises CriticalAmountReached when criticalAmount of them fall within
    /// period seconds; the count then starts over. Counting is on until Stop.
    /// </summary>
    public class GreedyCounter
    {
        public event Action CriticalAmountReached;

        private readonly int criticalAmount_;
        private readonly float period_;
        private readonly Queue<float> errors_ = new Queue<float>();
        private bool stopped_;

        public GreedyCounter(int criticalAmount, float period)
        {
            criticalAmount_ = criticalAmount;
            period_ = period;
        }

        public void Start()
        {
            stopped_ = false;
        }

        public void Stop()
        {
            stopped_ = true;
            errors_.Clear();
        }

        public void PushError()
        {
            if (stopped_)
            {
                return;
            }
            errors_.Enqueue(Time.time);
            // Example: with criticalAmount 3 and period 5, errors at times 1, 2 and 7 leave one
            // entry, because at time 7 the entries from 1 and 2 are dropped. With a criticalAmount
            // of 1 or less, the event fires on every push.
            while (errors_.Peek() < Time.time - period_)
            {
                errors_.Dequeue();
            }
            if (errors_.Count >= criticalAmount_)
            {
                errors_.Clear();
                if (CriticalAmountReached != null)
                {
                    CriticalAmountReached();
                }
            }
        }
    }
}
