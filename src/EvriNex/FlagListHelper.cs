/*
 * Builds lists of named entries from the public static fields of a type, such as an enum's values.
 * Each entry is sorted into Flags or Filters by the IsPowerOfTwo extension, and every entry also
 * goes into All. Switch then marks which entries a given number contains, and GetName turns a
 * number back into its label. Parse or Add must run first, because the lists stay null until the
 * first Add.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using SolleTo.Utils;

namespace EvriNex
{
	/// <summary>
	/// A class for parsing enums made with [FlagsAttribute].
	/// </summary>
	public class FlagListHelper
	{
		public List<FlagState> Flags { get; private set; }
		public List<FlagState> Filters { get; private set; }
		public List<FlagState> All { get; private set; }
		
		public FlagListHelper ()
		{		
		}
		
		/// <summary>
		/// Each value is labelled as its field name followed by its number, so a field B worth 2
		/// becomes "B (2)".
		/// </summary>
		public void Parse (Type type)
		{
			FieldInfo[] fields = type.GetFields (BindingFlags.Static | BindingFlags.Public);
				
			for (int i = 0; i < fields.Length; i++) {
				// The boxed enum is converted to long whatever the enum's underlying type is.
				long number = Convert.ToInt64 (fields [i].GetValue (null));
				Add (number, string.Format ("{0} ({1})", fields [i].Name, number));
			}
		}
		
		/// <summary>
		/// Sets each entry's value from the Contains extension, so one number can mark several
		/// entries at once.
		/// </summary>
		public void Switch (long number)
		{
			for (int i = 0; i < All.Count; i++) {
				FlagState flag = All [i];											
				flag.value = number.Contains (flag.number);
			}
		}
		
		public void Add (long value, string name)
		{
			// The lists are created on the first Add, so every later call adds to the same three
			// lists.
			if (All == null) {
				All = new List<FlagState> ();
				Flags = new List<FlagState> ();
				Filters = new List<FlagState> ();
			}
			
			var flag = new FlagState ();
			flag.number = value;
			flag.name = name;
			
			// Values that IsPowerOfTwo accepts go to Flags; all others, such as combinations of
			// bits, go to Filters.
			if (value.IsPowerOfTwo ()) {
				Flags.Add (flag);
			} else {
				Filters.Add (flag);
			}
			
			All.Add (flag);										
		}
		
		public string GetName (long number)
		{
			for (int i = 0; i < All.Count; i++) {
				FlagState flag = All [i];		
				
				if (flag.number == number) {
					return flag.name;
				}
			}
				
			// Returns the first matching entry's name, or a fallback such as "Undefined: 12" when
			// no entry matches.
			return "Undefined: " + number;
		}
	}
	
	public class FlagState
	{
		public string name;
		public long number;
		public bool value;
	}
}
