using System;
using SolleTo.Infrastructure;
using SolleTo.Infrastructure.FileSystem;
using UnityEngine;

namespace EvriNex.Managers
{
    /// <summary>
    /// Puts pictures of the content hosting into NGUI widgets: the FilesManager fetches the file
    /// (or reads its cached copy) on the default queue, and the widget gets it once loaded.
    /// </summary>
    public class NguiFileManager : Singleton
    {
        protected FilesManager filesManager;
        protected QueueManager queueManager;

        public override void Init()
        {
            SingletonManager.Get(out filesManager);
            SingletonManager.Get(out queueManager);
        }

        public void SetUI2DSprite(UI2DSprite sprite, string path)
        {
            LoadTexture(path, texture => sprite.sprite2D = Sprite.Create(texture,
                new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f)));
        }

        public void SetUiTexture(UITexture texture, string path)
        {
            LoadTexture(path, loaded => texture.mainTexture = loaded);
        }

        private void LoadTexture(string path, Action<Texture2D> set)
        {
            FileHolder holder = filesManager.AddLoadTask(path, FileType.Texture, null, true, true);
            holder.fileGetter.silent = true;
            queueManager.AddTask(() =>
            {
                if (holder.loadedTexture != null)
                {
                    set(holder.loadedTexture);
                }
            });
        }
    }
}
