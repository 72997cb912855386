/*
 * Spawns effect prefabs by effect id. SpawnEffect gets a FileHolder from GetSetFileManager, cached
 * per id, then queues the instantiation on QueueManager, so the object is created when the queue
 * runs that task, not during the call. The callback receives the spawned object once it exists, or
 * null at once when the id yields no holder.
 */
using System;
using System.Collections.Generic;
using CraftyBundles;
using SolleTo.Infrastructure;
using SolleTo.Infrastructure.FileSystem;
using Extensions;
using UnityEngine;

namespace EvriNex.Managers
{
    public class EffectsManager : Singleton
    {

        #region Private Fields

        private PoolsManager _poolsManager;
        private GetSetFileManager _getSetFileManager;
        private QueueManager _queueManager;
        /// <summary>
        /// Null holders are cached too, so an id with no effect is looked up only once and keeps
        /// returning null.
        /// </summary>
        private Dictionary<int, FileHolder> _fileHoldersCache;

        #endregion Private Fields

        #region Public Methods

        public override void Init()
        {
            SingletonManager.Get(out _poolsManager);
            SingletonManager.Get(out _getSetFileManager);
            SingletonManager.Get(out _queueManager);

            _fileHoldersCache = new Dictionary<int, FileHolder>();
        }

        public void SpawnEffect(int fxId, Transform parent = null, Action<GameObject> callback = null)
        {
            var fileHolder = GetFileHolder(fxId);

            if (fileHolder == null)
            {
                callback.SafeInvoke(null);
                return;
            }

            _queueManager.AddTask(() =>
            {
                Instantiate(fileHolder, parent, callback);
            });
        }

        private void Instantiate(FileHolder fileHolder, Transform parent, Action<GameObject> callback)
        {
            // Tries RenderHierarchyUtils on the loaded bundle first, then falls back to the
            // holder's own Instantiate, cast to GameObject.
            if (!RenderHierarchyUtils.TryInstansiate(fileHolder.loadedAssetBundle, out GameObject fx))
            {
                fx = (GameObject) fileHolder.Instantiate();
            }

            if (parent != null)
            {
                // Passing false keeps the prefab's local position, rotation and scale relative to
                // the new parent.
                fx.transform.SetParent(parent, false);
            }

            callback.SafeInvoke(fx);
        }

        #endregion Public Methods

        #region Private Methods

        private FileHolder GetFileHolder(int fxId)
        {
            FileHolder fileHolder;
            if (_fileHoldersCache.ContainsKey(fxId))
            {
                fileHolder = _fileHoldersCache[fxId];
            }
            else
            {
                _getSetFileManager.GetFx(out fileHolder, fxId);
                _fileHoldersCache.Add(fxId, fileHolder);
            }

            return fileHolder;
        }

        #endregion Private Methods

    }
}
