/*
 * Plain data that links an animation clip to a layer index and a state name.
 */
using CraftyBundles;

namespace SolleTo.Animations
{
    public class AnimatorClipStateData
    {
        public AnimatorClipData clipData;
        public int layer;
        public string stateName;
    }
}
