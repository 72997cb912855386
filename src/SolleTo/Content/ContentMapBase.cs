using System.Collections.Generic;
using Interlace.Amf;

namespace SolleTo.Content
{
    /// <summary>
    /// Reads tables out of the content root (table name to value). A table is an array whose dense
    /// rows are objects (column name to value); a settings table holds one row.
    /// </summary>
    public class ContentMapBase
    {
        private IDictionary<string, AmfDataStruct> values_;

        public void SetValues(IDictionary<string, AmfDataStruct> values)
        {
            values_ = values;
            Deserialize();
        }

        /// <summary>
        /// Ends the read: the content root is not kept.
        /// </summary>
        public virtual void Deserialize()
        {
            values_ = null;
        }

        private IEnumerable<AmfDataStruct> Rows(string key)
        {
            AmfDataStruct table;
            if (values_ != null && values_.TryGetValue(key, out table) && table.Type == DataType.Array)
            {
                return table.AmfArrayValue.DenseElements;
            }
            return new AmfDataStruct[0];
        }

        private static T Read<T>(AmfDataStruct row) where T : ContentItem, new()
        {
            var item = new T();
            item.SetValues(row.AmfObjectValue != null ? row.AmfObjectValue.Properties : new Dictionary<string, AmfDataStruct>());
            return item;
        }

        public T FillSettings<T>(string key) where T : ContentItem, new()
        {
            foreach (AmfDataStruct row in Rows(key))
            {
                return Read<T>(row);
            }
            return Read<T>(new AmfDataStruct());
        }

        public Dictionary<int, T> ReadInt<T>(string key) where T : ContentItem, new()
        {
            var result = new Dictionary<int, T>();
            foreach (AmfDataStruct row in Rows(key))
            {
                T item = Read<T>(row);
                result[item.intKey] = item;
            }
            return result;
        }

        public Dictionary<string, T> ReadString<T>(string key) where T : ContentItem, new()
        {
            var result = new Dictionary<string, T>();
            foreach (AmfDataStruct row in Rows(key))
            {
                T item = Read<T>(row);
                result[item.stringKey] = item;
            }
            return result;
        }
    }
}
