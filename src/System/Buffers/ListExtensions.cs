/*
 * List helpers. One copies a list into an exactly sized array claimed through ArrayPool. The other
 * empties a list, using RemoveRange when the list fills less than half its capacity and Clear
 * otherwise.
 */
using System.Collections.Generic;

namespace System.Buffers
{
    public static class ListExtensions
    {
		public static T[] ToArrayFromPool<T>(this List<T> list) {
			var result = ArrayPool<T>.ClaimWithExactLength(list.Count);
		
			for(var i = 0; i < result.Length; ++i) {
				result[i] = list[i];
			}
		
			return result;
		}
		
		public static void ClearFast<T>(this List<T> list) {
			if(list.Count * 2 < list.Capacity) {
				list.RemoveRange(0, list.Count);
				return;
			}
			
			list.Clear();
		}
    }
}
