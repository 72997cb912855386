using SolleTo.Infrastructure;
using UnityEngine;

namespace EvriNex.Infrastructure
{
    /// <summary>
    /// Instantiates NGUI prefabs into the UI: the instance takes the parent's layer and a unit
    /// scale, as NGUI children need.
    /// </summary>
    public class PrefabsManagerNGUI : PrefabsManager
    {
        public T InstantiateNGUIIn<T>(string name, GameObject parent) where T : Component
        {
            GameObject instance = NGUITools.AddChild(parent, GetPrefab(name));
            instance.name = name;
            return instance.GetComponent<T>();
        }

        /// <summary>
        /// As InstantiateNGUIIn, with text on the first label of the instance.
        /// </summary>
        public T InstantiateNGUIInAndSetUIText<T>(string name, GameObject parent, string text) where T : Component
        {
            T instance = InstantiateNGUIIn<T>(name, parent);
            instance.GetComponentInChildren<UILabel>().text = text;
            return instance;
        }
    }
}
