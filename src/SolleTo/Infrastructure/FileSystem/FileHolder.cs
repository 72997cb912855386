using Interlace.Amf;
using UnityEngine;

namespace SolleTo.Infrastructure.FileSystem
{
    /// <summary>
    /// A file asked of the FilesManager: fileGetter loads it, and the field of its type holds the
    /// result. One holder stands for one address; a permanent one outlives its FilesManager.
    /// </summary>
    public class FileHolder
    {
        public FileGetter fileGetter;
        public string loadedText;
        public byte[] loadedBytes;
        public Texture2D loadedTexture;
        public AssetBundle loadedAssetBundle;
        public AmfArray loadedAmfArray;
        /// <summary>
        /// Keeps the raw bytes in loadedBytes besides the decoded value.
        /// </summary>
        public bool saveBytes;
        public bool permanent;

        /// <summary>
        /// A new object of the bundle's asset (its name is the file's address).
        /// </summary>
        public Object Instantiate()
        {
            return Object.Instantiate(loadedAssetBundle.LoadAsset<GameObject>(fileGetter.Address));
        }
    }
}
