/*
 * Joins the items of any non-generic sequence into one string, appending each item with
 * StringBuilder and putting the separator only between them.
 */
using System.Collections;
using System.Text;

namespace SolleTo.Utils
{
    public static class ArrayUtils
    {
        /// <summary>
        /// The items' texts joined by the separator; "null" for a missing collection.
        /// </summary>
        public static string ArrayToString(this IEnumerable items, string separator = ", ")
        {
            if (items == null)
            {
                return "null";
            }
            StringBuilder builder = new StringBuilder();
            foreach (object item in items)
            {
                // The separator depends on the text built so far, so leading items that append
                // nothing (null or "") add none: {"", "a"} gives "a".
                if (builder.Length > 0)
                {
                    builder.Append(separator);
                }
                builder.Append(item);
            }
            return builder.ToString();
        }
    }
}
