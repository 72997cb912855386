/*
 * Shows a news panel in an existing hierarchy instead of instantiating a prefab. SetParams must be
 * called before OpenWindow, because opening reads the title, text, header and picture from the
 * stored params. Opening activates the root, fills the labels and queues the picture through a
 * catalog loader. Closing deactivates the root and destroys it.
 */
using System;
using SolleTo.Content;
using EvriNex.Windows;
using Game.Gui.Misc;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Game.Gui
{
    public class LoadingNewsWindow
    {

        private readonly LoadingNewsWindowHierarchy windowHierarchy_;
        private readonly CatalogLoader<CommonCatalogLoaderItem> catalogLoader_;

        /// <summary>
        /// Set only by SetParams. It is dereferenced when the window opens.
        /// </summary>
        private LoadingNews params_;

        private Boolean Visible;

        public LoadingNewsWindow(LoadingNewsWindowHierarchy windowHierarchy)
        {
            windowHierarchy_ = windowHierarchy;
            catalogLoader_ = new CatalogLoader<CommonCatalogLoaderItem>();
        }

        public void SetParams(LoadingNews param)
        {
            params_ = param;
        }

        /// <summary>
        /// Runs after Visible changes. It mirrors the flag onto the root's active state, then fills
        /// the labels when shown or destroys the root when hidden.
        /// </summary>
        private void OnViewChanged()
        {
            windowHierarchy_.RootGameObject.SetActive(Visible);
            if (Visible)
            {
                windowHierarchy_.TitleLabel.text = params_.title;
                windowHierarchy_.TextLabel.text = params_.text;
                windowHierarchy_.HeaderLabel.text = params_.header;
                // Check receives the picture and the params' full-path method, and its result is
                // queued with the container and texture. Load then starts loading what was queued.
                catalogLoader_.Add(windowHierarchy_.PictureContainer,windowHierarchy_.PictureTexture,catalogLoader_.Check(params_.picture,params_.GetFullIconPath));
                catalogLoader_.Load();
            }
            else
            {
                Object.Destroy(windowHierarchy_.RootGameObject);
            }
        }

        /// <summary>
        /// Does nothing when the window is already open, so repeated calls do not queue the picture
        /// twice.
        /// </summary>
        public void OpenWindow()
        {
            if (Visible)
            {
                return;
            }
            Visible = true;
            OnViewChanged();
        }

        public void CloseWindow()
        {
            if (!Visible)
            {
                return;
            }
            Visible = false;
            OnViewChanged();
            Object.Destroy(windowHierarchy_.RootGameObject);
        }
    }
}
