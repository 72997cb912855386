/*
 * Names a dictionary from string keys to object values.
 */
using System.Collections.Generic;

namespace System.Collections.Generic
{
	public class StringDic : Dictionary<string, object>
	{ }
}
