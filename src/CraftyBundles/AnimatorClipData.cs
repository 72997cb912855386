/*
 * Serializable record of one animation clip with its id, name, duration, events, clip asset, layer
 * and controller state; stateName is excluded from serialization.
 */
using System;
using UnityEngine;

namespace CraftyBundles
{
    [Serializable]
    public class AnimatorClipData 
    {
        [NonSerialized]
        public string stateName;
        public int id;
        public string name;
        public float duration;
        public AnimatorEventData[] events;
        public AnimationClip clip;
        public int layer;
        public string controllerState;
    }
}
