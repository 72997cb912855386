/*
 * Loads textures from Resources under the Textures folder and caches them by their combined path.
 * GetTexture joins the optional subfolder and the name onto that folder. It returns the cached
 * texture when that path is known, and otherwise loads the texture and stores it only when cache
 * is true. Clean drops every reference, and Dispose runs it after the base disposal.
 */
using SolleTo.Infrastructure;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Game.Gui
{
    public class TextureCacheHolder:PermanentSingleton
    {
         public const string PathToTextures = "Textures";

        private Dictionary<string, UnityEngine.Texture> _textures = new Dictionary<string, UnityEngine.Texture>();

        public UnityEngine.Texture GetTexture(string name,string path=null, bool cache=true)
        {
            if (!string.IsNullOrEmpty(path))
                name = Path.Combine(path, name);

            var fullPath = Path.Combine(PathToTextures, name);

            // A texture loaded with cache set to false is never stored, so every such call loads
            // it again.
            if (_textures.ContainsKey(fullPath))
            {
                return _textures[fullPath];
            }

            var tex = UnityEngine.Resources.Load(fullPath) as UnityEngine.Texture;

            if(cache)
                _textures.Add(fullPath, tex);

            return tex;
        }

        public void Clean()
        {
            List<string> list = _textures.Keys.ToList();

            foreach (string name in list)
            {
                _textures[name] = null;
            }

            _textures.Clear();
        }

        public override void Dispose()
        {
            base.Dispose();
            Clean();
        }
    }
}
