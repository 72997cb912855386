using System;
using Extensions;

namespace SolleTo.States
{
    /// <summary>
    /// A way from one state to Target under a condition; pretendToBeFulfilled takes it once
    /// whatever the condition says. Its events mark the steps of the switch.
    /// </summary>
    public class Transaction
    {
        public readonly State Target;
        public readonly Condition condition;
        public bool pretendToBeFulfilled;

        public event Action Started;
        public event Action Transited;
        public event Action Completed;

        public Transaction(State target, Condition condition)
        {
            Target = target;
            this.condition = condition;
        }

        public bool Fulfilled()
        {
            return pretendToBeFulfilled || condition.Fulfilled();
        }

        public void Start()
        {
            Started.SafeInvoke();
        }

        public void Transit()
        {
            Transited.SafeInvoke();
        }

        public void Complete()
        {
            Completed.SafeInvoke();
        }
    }
}
