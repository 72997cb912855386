/*
 * Dictionary helpers: fetching a value or storing a new default-constructed one, and collecting
 * the values that pass a predicate into an array.
 */
using System;
using System.Collections.Generic;

namespace System.Collections.Generic
{
	public static class DictionaryExtensions
	{
		public static TValue GetOrSet<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key) where TValue : new()
		{
			if (dictionary.ContainsKey(key))
			{
				return dictionary[key];
			}

			// Reached only for missing keys, so Add cannot throw for a duplicate.
			var newInstance = new TValue();

			dictionary.Add(key, newInstance);

			return newInstance;
		}

		public static TValue[] FilterValues<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, Predicate<TValue> compare)
		{
			List<TValue> filttered = new List<TValue>();

			foreach (var iter in dictionary.Values)
			{
				if (compare(iter))
				{
					filttered.Add(iter);
				}
			}

			return filttered.ToArray();
		}
	}
}
