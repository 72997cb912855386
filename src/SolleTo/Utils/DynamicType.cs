/*
 * Base description of a named member with access flags, type name, comment and attributes;
 * equality compares Name only.
 */
using System;

namespace SolleTo.Utils
{
	public abstract class DynamicType : IEquatable<DynamicType>
	{
		public abstract string Name { get; }
		public AccessibilityFlags flags;
		public bool nullable;
		public string typeName;
		public string comment;
		public string[] attributes;

		#region IEquatable

		public bool Equals(DynamicType other)
		{
			return Name == other.Name;
		}

		#endregion
	}
}
