/*
 * Holds a current state and moves it through exit transactions: each move exits the old state,
 * sets the new one, raises StateChanged, then enters it.
 */
using System;

namespace SolleTo.States
{
	public class StateMachine
	{
		public StateMachine(State initialState)
		{
			CurrentState = initialState;

			instantUpdate = true;
		}

		public State CurrentState { get; private set; }

		public event Action StateChanged;
		public bool instantUpdate;

		void Update(int depth)
		{
			depth++;

			// With instantUpdate on, at most nine chained transitions run; the tenth nested call
			// throws even if no transition is pending.
			if (depth >= 10)
			{
				throw new StackOverflowException();
			}

			var transaction = CurrentState.TryGetExitTransaction();
			
			if (transaction != null)
			{
				transaction.Start();
				
				CurrentState.Exit();

				transaction.Transit();

				CurrentState = transaction.Target;

				Extensions.Extensions.SafeInvoke(StateChanged);

				CurrentState.Enter();

				transaction.Complete();

				if (instantUpdate)
				{
					Update(depth);	
				}
			}
		}

		public void Update()
		{
			Update(0);
		}


		public void GoTo(State state)
		{
			CurrentState.Exit();

			CurrentState = state;

			Extensions.Extensions.SafeInvoke(StateChanged);

			CurrentState.Enter();

			if (instantUpdate)
			{
				Update();	
			}
		}
	}
}
