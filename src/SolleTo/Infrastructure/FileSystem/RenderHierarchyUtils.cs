using UnityEngine;

namespace SolleTo.Infrastructure.FileSystem
{
    /// <summary>
    /// Instantiates the hierarchy a bundle carries by the prefab path the bundle itself lists; a
    /// bundle that lists no prefab is left to the caller (by its file address).
    /// </summary>
    public static class RenderHierarchyUtils
    {
        private const string PrefabExtension = ".prefab";

        public static bool TryInstansiate(AssetBundle bundle, out GameObject instance)
        {
            instance = null;
            if (bundle == null)
            {
                return false;
            }
            foreach (string name in bundle.GetAllAssetNames())
            {
                if (name.EndsWith(PrefabExtension))
                {
                    instance = Object.Instantiate(bundle.LoadAsset<GameObject>(name));
                    return instance != null;
                }
            }
            return false;
        }
    }
}
