/*
 * Loads a skybox bundle by id and instantiates it, falling back to the first configured skybox
 * when the id is unknown. Instantiation happens immediately if the bundle is already loaded, or
 * when its load completes. Clouds are then rebuilt or removed; ApplyClouds detaches the previous
 * cloud manager first, so at most one cloud updater stays hooked to Update.
 */
#region

using System.Linq;
using Content;
using CraftyBundles;
using SolleTo.Infrastructure;
using SolleTo.Infrastructure.FileSystem;
using SolleTo.Utils;
using EvriNex.Player;
using CraftyVoxelEngine.Clouds;
using UnityEngine;

#endregion

namespace Game
{
    public class SkyboxManager : PermanentSingleton
    {
        #region Data

        private FilesManager _filesManager;
        private CloudManager _cloudManager;
        private UnityEvent _unityEvent;

        #endregion        

        public void LoadSkybox(int skyboxId, bool isClouds, Vector3 skyBoxPosition)
        {
            SkyboxModelsEntries skyboxData;
            // An unknown id falls back to the first value in the map. An empty map leaves
            // skyboxData null, so nothing loads and the clouds are left unchanged.
            if (!ContentMap.SkyboxModels.TryGetValue(skyboxId, out skyboxData))
            {
                if (ContentMap.SkyboxModels.Count > 0)
                    skyboxData = ContentMap.SkyboxModels.Values.First();
            }

            if (skyboxData != null)
            {
                SingletonManager.Get(out _filesManager);
                var skyboxHolder = _filesManager.AddLoadBundleTask(skyboxData.GetFullBundlePath(), null, true, true);

                // A bundle that is already loaded is applied synchronously; otherwise a handler
                // runs on Completed.
                if (skyboxHolder.fileGetter.State == LoadState.Loaded)
                    ApplySkybox(skyboxHolder, skyboxData, skyBoxPosition);
                else
                {
                    skyboxHolder.fileGetter.Completed += (s, a) =>
                    {
                        ApplySkybox(skyboxHolder, skyboxData, skyBoxPosition);
                    };
                }

                // Clouds are applied immediately and do not wait for an asynchronous skybox load.
                ApplyClouds(isClouds);                
            }
        }

        private void ApplySkybox(FileHolder skyboxHolder, SkyboxModelsEntries skyboxData, Vector3 skyBoxPosition)
        {
            GameObject skyboxGo;
            // If TryInstansiate fails, the holder's own Instantiate is used instead.
            if (!RenderHierarchyUtils.TryInstansiate(skyboxHolder.loadedAssetBundle, out skyboxGo))
            {
                // unknown path, use common method
                skyboxGo = (GameObject)skyboxHolder.Instantiate();
            }

            // Vector3.zero means the prefab's own position is kept, so a skybox cannot be placed
            // explicitly at the origin.
            if(skyBoxPosition != Vector3.zero)
                skyboxGo.transform.position = skyBoxPosition;            
        }

        private void ApplyClouds(bool isClouds)
        {
            SingletonManager.Get(out _unityEvent);

            // The old handler is unsubscribed before the reference is dropped, so repeated
            // LoadSkybox calls do not stack Update handlers.
            if (_cloudManager != null)
                _unityEvent.Unsubscribe(UnityEventType.Update, _cloudManager.UpdateClouds);

            _cloudManager = null;
            if (!isClouds)
                return;

            var manager = SingletonManager.Get<CameraManager>();

            _cloudManager = new CloudManager(
                CraftyVoxelEngine.Content.VoxelContentMap.VoxelSettings.cloudsHeight,
                100);
            // Clouds track the game object of the camera manager's transform.
            _cloudManager.Player = manager.Transform.gameObject;
            _unityEvent.Subscribe(UnityEventType.Update, _cloudManager.UpdateClouds);
        }
    }
}
