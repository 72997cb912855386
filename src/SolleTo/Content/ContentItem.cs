using System.Collections.Generic;
using Interlace.Amf;

namespace SolleTo.Content
{
    /// <summary>
    /// One row of a content table. The map hands the row in, Deserialize copies its columns into
    /// fields and sets intKey or stringKey, the key of the row in its table.
    /// </summary>
    public class ContentItem
    {
        public int intKey;
        public string stringKey;

        private IDictionary<string, AmfDataStruct> values_;

        public void SetValues(IDictionary<string, AmfDataStruct> values)
        {
            values_ = values;
            Deserialize();
        }

        /// <summary>
        /// Ends the read: the row is not kept.
        /// </summary>
        public virtual void Deserialize()
        {
            values_ = null;
        }

        private bool TryGet(string key, out AmfDataStruct value)
        {
            return values_.TryGetValue(key, out value) && value != null && value.Type != DataType.None;
        }

        public int TryGetInt(string key, int defaultValue = 0)
        {
            AmfDataStruct value;
            return TryGet(key, out value) ? (int)value : defaultValue;
        }

        public float TryGetFloat(string key, float defaultValue = 0f)
        {
            AmfDataStruct value;
            return TryGet(key, out value) ? (float)value : defaultValue;
        }

        public string TryGetString(string key, string defaultValue = "")
        {
            AmfDataStruct value;
            return TryGet(key, out value) ? (string)value : defaultValue;
        }
    }
}
