using System;
using System.Collections.Generic;
using Extensions;

namespace SolleTo.States
{
    /// <summary>
    /// A state of a StateMachine, left through the first of its transactions whose condition holds
    /// (the one of highest priority when several hold).
    /// </summary>
    public class State
    {
        public string Name;

        public readonly List<Transaction> Transactions = new List<Transaction>();

        public event Action Entered;
        public event Action Exited;

        public State(string name)
        {
            Name = name;
        }

        public Transaction AddTransaction(State target, Condition condition)
        {
            Transaction transaction = new Transaction(target, condition);
            Transactions.Add(transaction);
            return transaction;
        }

        public void Enter()
        {
            Entered.SafeInvoke();
        }

        public void Exit()
        {
            Exited.SafeInvoke();
        }

        /// <summary>
        /// A transaction taken is spent: its pretended fulfilment is cleared and, if its condition
        /// is temp, it is removed.
        /// </summary>
        public Transaction TryGetExitTransaction()
        {
            Transaction found = null;
            foreach (Transaction transaction in Transactions)
            {
                if (transaction.Fulfilled() && (found == null || transaction.condition.priority > found.condition.priority))
                {
                    found = transaction;
                }
            }
            if (found != null)
            {
                found.pretendToBeFulfilled = false;
                if (found.condition.temp)
                {
                    Transactions.Remove(found);
                }
            }
            return found;
        }
    }
}
