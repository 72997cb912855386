/*
 * Serializable event entry with an id, a name and a moment value.
 */
using System;

namespace CraftyBundles
{
    [Serializable]
    public class AnimatorEventData
    {
        public int id;
        public string name;
        public float moment;
    }
}
