/*
 * Rebuilds a home-base window from its prefab each time it becomes visible. It loads the
 * background and diamond textures from the texture cache and wires the back button. When the
 * window is hidden, the instance is destroyed. Both opening and the back button go through the
 * windows manager's toggle, so the view-change handler does all of the building and teardown.
 */
using SolleTo.Infrastructure;
using SolleTo.Sounds;
using EvriNex;
using EvriNex.Infrastructure;
using System;
using UnityEngine;

namespace Game.Gui
{
    public class SweetHomeWindow : GameWindow
    {
        private const string TexturesDirName = "Sweethome";

        private const string BackgroundTextureName = "buildbase_back";
        private const string DiamondTextureName = "diamond_block";

        private SweetHomeHierarchy windowHierarchy_;
        
        public SweetHomeWindow() : base(false)
        {
            ViewChanged += OnViewChanged;
        }

        private void OnViewChanged(object sender, BoolEventArguments boolEventArguments)
        {
            if (Visible)
            {
                PrefabsManagerNGUI prefabsManager;
                SingletonManager.Get(out prefabsManager);
                TextureCacheHolder textureCache;
                SingletonManager.Get(out textureCache);

                windowHierarchy_ = prefabsManager.InstantiateNGUIIn<SweetHomeHierarchy>("UISweetHomeWindow", nguiManager.UiRoot.gameObject);
                windowHierarchy_.BackButton.OnBackButton += OnBackButton;
                windowHierarchy_.BackgroundTexture.mainTexture = textureCache.GetTexture(BackgroundTextureName, TexturesDirName);
                windowHierarchy_.DiamondTexture.mainTexture = textureCache.GetTexture(DiamondTextureName, TexturesDirName);

                SetContent(windowHierarchy_.gameObject.transform, true, true, false, false, false);
            }
            else
            {
                // Drops the texture references from the instance before it is destroyed. The
                // textures themselves stay with the cache.
                windowHierarchy_.BackgroundTexture.mainTexture = null;
                windowHierarchy_.DiamondTexture.mainTexture = null;

                UnityEngine.Object.Destroy(windowHierarchy_.gameObject);
            }
        }

        private void OnBackButton()
        {
            // Toggling through the windows manager hides the window, which in turn fires the
            // teardown branch.
            ToggleWindow();
        }

        public void ToggleWindow()
        {
            windowsManager.ToggleWindow(this);
        }
    }
}
