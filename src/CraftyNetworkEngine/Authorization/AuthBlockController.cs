/*
 * Holds form values in a static dictionary keyed by AuthBlockType and shared by every controller.
 * Values are bools or strings, and missing keys return defaults.
 */
namespace CraftyNetworkEngine.Authorization
{
	using System.Collections.Generic;
	using UnityEngine;

	public class AuthBlockController
	{
		private static Dictionary<AuthBlockType, object> values = new Dictionary<AuthBlockType, object>();
		
		public AuthBlockType type;
		public GameObject instance;
		public GameObject inputObject;
		
		internal string labelText;

		public AuthBlockController(AuthBlockType type)
		{
			this.type = type;
		}

		public static void Clear()
		{
			values.Clear();
		}
		
		public static void SetValue(AuthBlockType type, bool value)
		{
			values[type] = value;
		}
		
		public static void SetValue(AuthBlockType type, string value)
		{
			values[type] = value;
		}

		public static bool GetBoolValue(AuthBlockType type)
		{
			// A missing key gives false; a key stored through the string overload makes the cast
			// throw InvalidCastException.
			return (values.ContainsKey(type) ? (bool)values[type] : false);
		}
		
		public static string GetStringValue(AuthBlockType type)
		{
			// A missing key gives an empty string; a key stored through the bool overload makes
			// the cast throw.
			return (values.ContainsKey(type) ? (string)values[type] : string.Empty);
		}
	}
}
