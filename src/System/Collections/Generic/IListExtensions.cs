using System;
using System.Collections.Generic;

namespace System.Collections.Generic
{
	public static class IListExtensions
	{
		/// <summary>
		/// One output element per item, in list order; an empty list gives an empty array.
		/// </summary>
		public static TResultElement[] ExtractArray<TSourseElement, TResultElement>(this IList<TSourseElement> enumerable, Func<TSourseElement, TResultElement> exctractor)
		{
			var result = new TResultElement[enumerable.Count];

			for (int i = 0; i < enumerable.Count; i++)
			{
				result[i] = exctractor(enumerable[i]);
			}

			return result;
		}
		
		/// <summary>
		/// Swaps in place and returns the same list for chaining.
		/// </summary>
		public static IList<T> Swap<T>(this IList<T> list, int indexA, int indexB)
		{
			T tmp = list[indexA];
			list[indexA] = list[indexB];
			list[indexB] = tmp;
			return list;
		}

		/// <summary>
		/// Moves the item at the index to the front of the list.
		/// </summary>
		/// <param name="list">List to move the item in</param>
		/// <param name="index">Index to move to the front</param>
		public static void MoveItemAtIndexToFront<T>(this List<T> list, int index)
		{
			T item = list[index];

			// Shifts the items before index up one place; [a,b,c,d] with index 2 gives [c,a,b,d].
			for (int i = index; i > 0; i--)
			{
				list[i] = list[i - 1];
			}

			list[0] = item;
		}

		/// <summary>
		/// Moves the item at the index to the back of the list.
		/// </summary>
		/// <param name="list">List to move the item in</param>
		/// <param name="index">Index to move to the back</param>
		public static void MoveItemAtIndexToBack<T>(this List<T> list, int index)
		{
			T item = list[index];

			// Shifts the later items down one place; [a,b,c,d] with index 1 gives [a,c,d,b].
			for (int i = index; i < list.Count - 1; i++)
			{
				list[i] = list[i + 1];
			}

			list[list.Count - 1] = item;
		}
	}
}
