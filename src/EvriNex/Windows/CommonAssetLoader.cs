using System;
using SolleTo.Infrastructure;
using SolleTo.Infrastructure.FileSystem;
using UnityEngine;

namespace EvriNex.Windows
{
    /// <summary>
    /// One picture of the content hosting on its way to a widget: the FilesManager fetches it (or
    /// reads its cached copy) on a task queue, then the loaded callback runs. Texture is null when
    /// the picture could not be had.
    /// </summary>
    public class CommonAssetLoader
    {
        public CommonAssetLoader(string path, TaskQueue queue, Action<CommonAssetLoader> loaded)
        {
            File = SingletonManager.Get<FilesManager>().AddLoadTask(path, FileType.Texture, queue, true, true);
            File.fileGetter.silent = true;
            SingletonManager.Get<QueueManager>().AddTask(() => loaded(this), queue);
        }

        public FileHolder File { get; private set; }

        public Texture2D Texture
        {
            get { return File.loadedTexture; }
        }
    }
}
