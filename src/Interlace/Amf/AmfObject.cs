/*
 * Maps property names to AmfDataStruct values; the bool constructor lets a subclass skip
 * allocating and install its own dictionary.
 */
using System.Collections.Generic;

namespace Interlace.Amf
{
    public class AmfObject
    {
        protected Dictionary<string, AmfDataStruct> _properties;

        public AmfObject()
        {
            _properties = new Dictionary<string, AmfDataStruct>();
        }

        /// <summary>
        /// With false, _properties stays null, and so does Properties, until a subclass assigns it.
        /// </summary>
        public AmfObject(bool init)
        {
            if (init)
            {
                _properties = new Dictionary<string, AmfDataStruct>();
            }
        }

        public IDictionary<string, AmfDataStruct> Properties
        {
            get
            {
                return _properties;
            }
        }
    }
}
