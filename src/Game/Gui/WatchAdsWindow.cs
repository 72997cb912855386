/*
 * Ad-offer window built each time it is shown. It fills the localized title, the button text and
 * the crystal reward label, and its button toggles the window through the windows manager. Hiding
 * destroys the hierarchy.
 */
using System;
using EvriNex.Infrastructure;
using EvriNex.Content;
using EvriNex;

using SolleTo.Infrastructure;
using UnityEngine;
using Content;

namespace Game.Gui
{
    public class WatchAdsWindow : GameWindow
    {
		private WatchAdsWindowHierarchy windowHierarchy_;
		
        public WatchAdsWindow() : base(true,true)
        {
			ViewChanged += HandleViewChanged;
        }

        private void TryWatchAd()
        {
            windowsManager.ToggleWindow<WatchAdsWindow>();
        }

        private void UpdateWindow()
        {

        }

        private void HandleViewChanged(object sender, BoolEventArguments e)
        {
            if (Visible)
            {
                PrefabsManagerNGUI prefabsManager;
                SingletonManager.Get(out prefabsManager);
                windowHierarchy_ = prefabsManager.InstantiateNGUIIn<WatchAdsWindowHierarchy>("UIWatchAdsWindow",
                    nguiManager.UiRoot.gameObject);

				windowHierarchy_.title.text = Localisations.Get("UI_Watch_Ads_Title");
				windowHierarchy_.buttonLabel.text = Localisations.Get("UI_Watch");
				// The reward is shown with a plus sign, so an adViewReward of 5 displays "+5".
				windowHierarchy_.crystalLabel.text = String.Format("+{0}", ContentMap.ProjectSettings.adViewReward);

                ButtonSet.Up(windowHierarchy_.button, TryWatchAd, ButtonSetGroup.InWindow);

                SetContent(windowHierarchy_.transform, true, true);

                UpdateWindow();
            }
            else
            {
				UnityEngine.Object.Destroy(windowHierarchy_.gameObject);
                // This is cleared so that no reference to the destroyed prefab remains.
                windowHierarchy_ = null;
            }
        }
       
        public override void Clear()
        {
            // Only the ViewChanged subscription added in the constructor is removed here.
            ViewChanged -= HandleViewChanged;
        }
    }
}
