/*
 * Picks one array element at random, with odds proportional to its positive Weight, reusing a
 * shared static list for the candidates.
 */
using System.Collections.Generic;

namespace Game.Gui
{
	public class WeightRandom
	{
		private static List<IWeightable> list_;
		
		public static T GetRandom<T>( T[] array ) where T : IWeightable
		{
			if (list_ == null) list_ = new List<IWeightable>();
			
			list_.Clear();
			
			float weight = 0;
			float aw;
			for (int i = 0; i < array.Length; i++)
			{
				aw = array[i].Weight;
				if( aw > 0 )
				{
					weight += aw;
					list_.Add( array[i] );
				}
			}
			
			// Example: weights 1, 0 and 3 total 4. v = 2.5 is not below 1, but is below 4, so the
			// third element is picked.
			float v = UnityEngine.Random.value * weight;

			weight = 0;
			for (int i = 0; i < list_.Count; i++ )
			{
				weight += list_[i].Weight;
				if( weight > v )
				{
					return (T)list_[i];
				}
			}
			
			// Reached when no weight is positive, or when v equals the total.
			if (list_.Count == 0) return default(T);
			return (T)list_[list_.Count-1];
		}
	}
}
