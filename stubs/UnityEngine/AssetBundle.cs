// Stand-in for UnityEngine.AssetBundle: the downloaded bytes hold no Unity assets here, so a
// bundle lists no names and hands out the placeholder asset Resources gives for the name.
namespace UnityEngine
{
    public class AssetBundle : Object
    {
        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            return new AssetBundle();
        }

        public string[] GetAllAssetNames()
        {
            return new string[0];
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return Resources.Load<T>(name);
        }
    }
}
