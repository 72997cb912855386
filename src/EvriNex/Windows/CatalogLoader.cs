using System;
using System.Collections.Generic;
using SolleTo.Infrastructure;
using UnityEngine;

namespace EvriNex.Windows
{
    /// <summary>
    /// Fills the pictures of a list of catalog items (shop cards, slots, offers): Add lists an
    /// item with its widget, texture and picture address, Load fetches the pictures of the items
    /// not fetched yet and puts each into its texture as it arrives. Items cleared before their
    /// picture arrives are left alone.
    /// </summary>
    public class CatalogLoader<T> where T : CatalogItem, new()
    {
        private readonly Dictionary<T, Request> requests_ = new Dictionary<T, Request>();
        private readonly int priority_;
        private TaskQueue queue_;

        public CatalogLoader(int priority = 0)
        {
            priority_ = priority;
            Items = new List<T>();
        }

        public List<T> Items { get; private set; }

        /// <summary>
        /// The full address of an entry's picture, or null when the entry names none.
        /// </summary>
        public string Check(string name, Func<string> fullPath)
        {
            return string.IsNullOrEmpty(name) ? null : fullPath();
        }

        /// <summary>
        /// resizeStickers: the texture takes the picture's proportions (its height kept);
        /// loadAsync: the picture is fetched at once, without waiting for Load.
        /// </summary>
        public T Add(UIWidget widget, UITexture image, string url, Action<CommonAssetLoader> onFinished = null,
            Action<GameObject> onError = null, bool resizeStickers = false, bool loadAsync = false)
        {
            T item = new T();
            item.widget = widget;
            item.image = image;
            item.imageUrl = url;
            Items.Add(item);
            requests_[item] = new Request { onFinished = onFinished, onError = onError, resize = resizeStickers };
            if (loadAsync)
            {
                Start(item);
            }
            return item;
        }

        public void Load()
        {
            foreach (T item in new List<T>(requests_.Keys))
            {
                if (!Items.Contains(item))
                {
                    requests_.Remove(item);
                }
            }
            foreach (T item in Items.ToArray())
            {
                if (item.file == null && requests_.ContainsKey(item))
                {
                    Start(item);
                }
            }
        }

        /// <summary>
        /// Takes the pictures out of the textures; the next Load fetches them again.
        /// </summary>
        public void Unload()
        {
            foreach (T item in Items)
            {
                if (item.image != null)
                {
                    item.image.mainTexture = null;
                }
                item.file = null;
                item.preload = false;
            }
        }

        private void Start(T item)
        {
            Request request = requests_[item];
            if (string.IsNullOrEmpty(item.imageUrl))
            {
                Fail(item, request);
                return;
            }
            if (priority_ != 0 && queue_ == null)
            {
                queue_ = SingletonManager.Get<QueueManager>().AddUnityThreadQueue();
            }
            item.file = new CommonAssetLoader(item.imageUrl, queue_, loader => Finish(item, request, loader)).File;
        }

        private void Finish(T item, Request request, CommonAssetLoader loader)
        {
            if (!Items.Contains(item) || item.file != loader.File)
            {
                return;
            }
            Texture2D texture = loader.Texture;
            if (texture == null)
            {
                Fail(item, request);
                return;
            }
            item.image.mainTexture = texture;
            item.preload = true;
            if (request.resize)
            {
                item.image.width = Mathf.RoundToInt(item.image.height * (float)texture.width / texture.height);
            }
            if (request.onFinished != null)
            {
                request.onFinished(loader);
            }
        }

        private static void Fail(T item, Request request)
        {
            if (request.onError != null && item.widget != null)
            {
                request.onError(item.widget.gameObject);
            }
        }

        private class Request
        {
            public Action<CommonAssetLoader> onFinished;
            public Action<GameObject> onError;
            public bool resize;
        }
    }
}
