using System.Collections.Generic;

namespace Interlace.Amf
{
    /// <summary>
    /// AMF3 array: a dense part indexed from zero and an associative part keyed by name.
    /// </summary>
    public class AmfArray
    {
        protected List<AmfDataStruct> _denseElements;
        protected Dictionary<string, AmfDataStruct> _associativeElements;

        public AmfArray() : this(true)
        {
        }

        /// <summary>
        /// With init false both containers stay null until a subclass assigns them.
        /// </summary>
        public AmfArray(bool init)
        {
            if (init)
            {
                _denseElements = new List<AmfDataStruct>();
                _associativeElements = new Dictionary<string, AmfDataStruct>();
            }
        }

        public IList<AmfDataStruct> DenseElements
        {
            get
            {
                return _denseElements;
            }
        }

        public IDictionary<string, AmfDataStruct> AssociativeElements
        {
            get
            {
                return _associativeElements;
            }
        }
    }
}
