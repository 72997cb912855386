/*
 * Turns AMF arrays and objects into one-line text and recurses through nested values. An array
 * prints in brackets, with its dense elements in index order first and its associative ones as
 * key: value after them. An object prints its properties in braces. Each value goes through
 * ValueToString, which sends arrays and objects back into AmfToString and converts every other
 * value to a string.
 */
using System.Collections.Generic;
using System.Text;
using Interlace.Amf;

namespace SolleTo
{
    /// <summary>
    /// Readable text of AMF values, for logs.
    /// </summary>
    public static class AmfHelper
    {
        public static string AmfToString(AmfArray array)
        {
            if (array == null)
            {
                return "null";
            }
            var sb = new StringBuilder("[");
            // The separator is empty until the first element is written, so the text never starts
            // with a comma. Both loops share it, so dense 1, 2 and associative a = 3 print as "[1,
            // 2, a: 3]".
            string separator = "";
            for (int i = 0; i < array.DenseElements.Count; i++)
            {
                sb.Append(separator).Append(ValueToString(array.DenseElements[i]));
                separator = ", ";
            }
            foreach (KeyValuePair<string, AmfDataStruct> pair in array.AssociativeElements)
            {
                sb.Append(separator).Append(pair.Key).Append(": ").Append(ValueToString(pair.Value));
                separator = ", ";
            }
            return sb.Append(']').ToString();
        }

        public static string AmfToString(AmfObject obj)
        {
            // An object whose Properties is null prints "null", the same as a missing object.
            if (obj == null || obj.Properties == null)
            {
                return "null";
            }
            var sb = new StringBuilder("{");
            string separator = "";
            foreach (KeyValuePair<string, AmfDataStruct> pair in obj.Properties)
            {
                sb.Append(separator).Append(pair.Key).Append(": ").Append(ValueToString(pair.Value));
                separator = ", ";
            }
            return sb.Append('}').ToString();
        }

        private static string ValueToString(AmfDataStruct value)
        {
            if (value == null)
            {
                return "null";
            }
            switch (value.Type)
            {
                case DataType.Array:
                    return AmfToString(value.AmfArrayValue);
                case DataType.Object:
                    return AmfToString(value.AmfObjectValue);
                default:
                    // Every other type is converted with AmfDataStruct's explicit conversion to
                    // string.
                    return (string)value;
            }
        }
    }
}
