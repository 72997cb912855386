/*
 * Serializable state with an id, a name, an integer clip field and an integer transitions array.
 */
using System;
using UnityEngine;

namespace CraftyBundles
{
    [Serializable]
    public class AnimatorStateData
    {
        public int id;
        public string name;
        public int clip;
        public int[] transitions;
    }
}
