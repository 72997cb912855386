/*
 * Wraps a boolean check delegate with a priority and a temp flag.
 */
using System;

namespace SolleTo.States
{
	public class Condition
	{
		public Condition(Func<bool> check)
		{
			Check = check;
		}

		public Func<bool> Check;

		public float priority;

		public bool temp;

		public bool Fulfilled()
		{
			return Check();
		}
	}
}
