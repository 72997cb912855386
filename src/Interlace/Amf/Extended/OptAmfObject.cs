/*
 * Pooled counterpart of AmfObject: base(false) skips allocation so the dictionary can come from
 * the shared pool, and Dispose disposes nested pooled values once, empties the dictionary and
 * returns it.
 */
using System;
using System.Collections.Generic;

namespace Interlace.Amf.Extended
{
    public class OptAmfObject : AmfObject, IDisposable
    {
        private bool disposed_;

        public OptAmfObject() : base(false)
        {
            _properties = AmfOptimizationPools.ObjectDictionary.Get();
        }

        public void Dispose()
        {
            if (disposed_)
            {
                return;
            }

            disposed_ = true;

            IEnumerator<KeyValuePair<string, AmfDataStruct>> keyValuePairEnumerator = _properties.GetEnumerator();

            while (keyValuePairEnumerator.MoveNext())
            {
                AmfDisposer.Dispose((object)keyValuePairEnumerator.Current.Value.AmfArrayValue ?? keyValuePairEnumerator.Current.Value.AmfObjectValue);
            }

            keyValuePairEnumerator.Dispose();
            // Emptied before release, but the field still points at the pooled dictionary, so the
            // object must not be used afterward.
            _properties.Clear();
            AmfOptimizationPools.ObjectDictionary.Release(_properties);
        }
    }
}
