using UnityEngine;

namespace SolleTo.Utils.Unity
{
    public static class GameObjectUtils
    {
        /// <summary>
        /// The first object of that name below the object, searched depth first; null if none.
        /// </summary>
        public static GameObject FindChild(this GameObject gameObject, string name)
        {
            foreach (Transform child in gameObject.transform)
            {
                if (child.name == name)
                {
                    return child.gameObject;
                }
                GameObject found = FindChild(child.gameObject, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Puts the object and everything below it on the layer.
        /// </summary>
        public static void SetLayer(this GameObject gameObject, int layer)
        {
            gameObject.layer = layer;
            foreach (Transform child in gameObject.transform)
            {
                SetLayer(child.gameObject, layer);
            }
        }

        /// <summary>
        /// Activates or deactivates the object unless it is so already.
        /// </summary>
        public static void SwitchActive(this GameObject gameObject, bool active)
        {
            if (gameObject.activeSelf != active)
            {
                gameObject.SetActive(active);
            }
        }
    }
}
