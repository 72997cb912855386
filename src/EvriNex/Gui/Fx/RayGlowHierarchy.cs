/*
 * Exposes a serialized ray sprite and a ray count that defaults to 19 unless set in the Inspector.
 */
using UnityEngine;

namespace EvriNex.Gui.Fx
{
    public class RayGlowHierarchy : MonoBehaviour
    {
        public UISprite raySprite;
        public int raysCount = 19;
    }
}
