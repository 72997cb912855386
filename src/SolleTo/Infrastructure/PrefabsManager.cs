using System.Collections.Generic;
using UnityEngine;

namespace SolleTo.Infrastructure
{
    /// <summary>
    /// Loads prefabs from Resources by name, once each, and instantiates them.
    /// </summary>
    public class PrefabsManager : Singleton
    {
        private readonly Dictionary<string, GameObject> prefabs_ = new Dictionary<string, GameObject>();

        public GameObject GetPrefab(string name)
        {
            GameObject prefab;
            if (!prefabs_.TryGetValue(name, out prefab) || prefab == null)
            {
                prefab = Resources.Load<GameObject>(name);
                if (prefab == null)
                {
                    Log.Error("[PrefabsManager] no prefab {0}", name);
                }
                prefabs_[name] = prefab;
            }
            return prefab;
        }

        public T GetPrefab<T>(string name) where T : Component
        {
            return GetPrefab(name).GetComponent<T>();
        }

        /// <summary>
        /// A new instance of the prefab at the scene root, named instanceName.
        /// </summary>
        public GameObject Instantiate(string name, string instanceName)
        {
            GameObject instance = Object.Instantiate(GetPrefab(name));
            instance.name = instanceName;
            return instance;
        }

        public T Instantiate<T>(string name) where T : Component
        {
            GameObject instance = Object.Instantiate(GetPrefab(name));
            instance.name = name;
            return instance.GetComponent<T>();
        }

        /// <summary>
        /// A new instance of the prefab under parent, keeping the prefab's local placement.
        /// </summary>
        public T InstantiateIn<T>(string name, Transform parent) where T : Component
        {
            GameObject instance = Object.Instantiate(GetPrefab(name), parent, false);
            instance.name = name;
            return instance.GetComponent<T>();
        }
    }
}
