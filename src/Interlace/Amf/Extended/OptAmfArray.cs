/*
 * An AmfArray whose dense list and associative dictionary are taken from shared pools instead of
 * being allocated. Dispose first disposes nested pooled values, then clears both collections and
 * returns them to the pools. The disposed_ flag turns repeat calls into no-ops.
 */
using System;
using System.Collections.Generic;

namespace Interlace.Amf.Extended
{
    public class OptAmfArray : AmfArray, IDisposable
    {
        private bool disposed_;

        public OptAmfArray() : base(false)
        {
            _denseElements = AmfOptimizationPools.ObjectList.Get();
            _associativeElements = AmfOptimizationPools.ObjectDictionary.Get();
        }

        public void Dispose()
        {
            if (disposed_)
            {
                return;
            }
            disposed_ = true;
            for (int i = 0; i < _denseElements.Count; i++)
            {
                // The array value is tried first; the object value is used only when the array is
                // null.
                AmfDisposer.Dispose((object)_denseElements[i].AmfArrayValue ?? _denseElements[i].AmfObjectValue);
            }
            foreach (KeyValuePair<string, AmfDataStruct> associativeElement in _associativeElements)
            {
                AmfDisposer.Dispose((object)associativeElement.Value.AmfArrayValue ?? associativeElement.Value.AmfObjectValue);
            }
            // Clearing before release hands the pools empty collections; the instance keeps its
            // references, so it must not be used after Dispose.
            _denseElements.Clear();
            _associativeElements.Clear();
            AmfOptimizationPools.ObjectList.Release(_denseElements);
            AmfOptimizationPools.ObjectDictionary.Release(_associativeElements);
        }
    }
}
