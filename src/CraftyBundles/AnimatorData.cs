/*
 * Serializable root that groups an animator's layers and clips. ToString renders the whole tree as
 * indented JSON through JsonUtility.
 */
using System;
using UnityEngine;

namespace CraftyBundles
{
    [Serializable]
    public class AnimatorData
    {
        public string name;
        public AnimatorLayerData[] layers;
        public AnimatorClipData[] clips;

        public override string ToString()
        {
            return JsonUtility.ToJson(this, true);
        }
    }
}
