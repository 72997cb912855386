using EvriNex.ShapeEngine;
using UnityEngine;

namespace CraftyNetworkEngine.Combat
{
    public static class CombatUtils
    {
        /// <summary>
        /// The shape whose model a physics ray from origin along direction hits first within
        /// distance on the layers of layerMask; null when it hits nothing or no shape.
        /// </summary>
        public static Shape RaycastHasShape(Vector3 origin, Vector3 direction, float distance, int layerMask, out RaycastHit hit)
        {
            if (!Physics.Raycast(new Ray(origin, direction), out hit, distance, layerMask) || hit.collider == null)
            {
                return null;
            }
            return hit.collider.GetComponentInParent<Shape>();
        }
    }
}
