/*
 * Shows one loading screen at a time over the UI root's loading panel and exposes that screen's
 * progress bar and labels for other code to fill. Screens are built the first time their id is
 * requested and cached, so showing an id again reuses the same instance. Showing a screen hides
 * the current one and sets the shared DataStorage visibility flag; hiding clears it. The
 * connecting overlay is a separate object, made once and then toggled. Dispose destroys every
 * cached screen and the overlay.
 */
using System.Collections.Generic;
using EvriNex.Infrastructure;
using UnityEngine;

namespace EvriNex.Splashes
{
    /// <summary>
    /// The loading screens (SplashScreens.DEFAULT, TUTORIAL) over the UI, with the progress bar and
    /// texts Preloader fills, and the connecting screen shown while the game reconnects.
    /// </summary>
    public class SplashScreenManager : PermanentSingleton
    {
        /// <summary>
        /// What the last screen showed.
        /// </summary>
        public class Info
        {
            public Texture texture;
        }

        private readonly Dictionary<int, SplashScreen> screens_ = new Dictionary<int, SplashScreen>();
        private SplashScreen current_;
        private GameObject connecting_;

        public Info lastInfo = new Info();

        public UIProgressBar Slider { get; private set; }

        public UILabel Text { get; private set; }

        public UILabel PercentText { get; private set; }

        public UILabel DownloadedText { get; private set; }

        public void ShowDefaultScreen()
        {
            ShowScreen(SplashScreens.DEFAULT, 0);
        }

        /// <summary>
        /// Shows the screen id; the island shown on it is the one being loaded.
        /// </summary>
        public void ShowScreen(int id, int islandId)
        {
            // Hiding first keeps at most one screen active; the flag cleared there is set again at
            // the end.
            HideScreen();
            current_ = GetScreen(id);
            current_.gameObject.SetActive(true);
            // A reused screen may still show text from its last use, so the label is reset to the
            // localized title stored when the screen was built.
            current_.heirarchy.loadingLabel.text = current_.defaultTitle;
            // These properties point at the widgets of the screen just shown, so read them after
            // ShowScreen; HideScreen does not reset them.
            Slider = current_.slider;
            Text = current_.heirarchy.loadingLabel;
            PercentText = current_.heirarchy.percentLabel;
            DownloadedText = current_.heirarchy.downloadedLabel;
            lastInfo.texture = current_.heirarchy.splash.mainTexture;
            DataStorage.splashScreenVisible = true;
        }

        public void HideScreen()
        {
            if (current_ != null)
            {
                current_.gameObject.SetActive(false);
                current_ = null;
            }
            DataStorage.splashScreenVisible = false;
        }

        public void ShowConnecting()
        {
            // The overlay is instantiated on the first call only and reused after that.
            if (connecting_ == null)
            {
                connecting_ = Instantiate<Transform>(PrefabNamesNGUI.UIConnectingScreen).gameObject;
            }
            connecting_.SetActive(true);
        }

        public void HideConnecting()
        {
            if (connecting_ != null)
            {
                connecting_.SetActive(false);
            }
        }

        public override void Dispose()
        {
            foreach (SplashScreen screen in screens_.Values)
            {
                screen.Dispose();
                Object.Destroy(screen.gameObject);
            }
            screens_.Clear();
            if (connecting_ != null)
            {
                Object.Destroy(connecting_);
            }
        }

        /// <summary>
        /// Builds a screen on first use. The tutorial id gets its own prefab and every other id the
        /// standard splash prefab; the result is cached under its id.
        /// </summary>
        private SplashScreen GetScreen(int id)
        {
            SplashScreen screen;
            if (!screens_.TryGetValue(id, out screen))
            {
                screen = new SplashScreen();
                screen.id = id;
                screen.prefab = id == SplashScreens.TUTORIAL ? PrefabNamesNGUI.UITutorialScreen : PrefabNamesNGUI.UISplashScreen;
                screen.heirarchy = Instantiate<SplashScreenHierarchy>(screen.prefab);
                screen.gameObject = screen.heirarchy.gameObject;
                screen.slider = screen.heirarchy.sliderWidget.GetComponent<UIProgressBar>();
                screen.roller = new UiRoller(screen.heirarchy.roller.transform);
                screen.defaultTitle = Localisations.Get("UI_Loading");
                screens_[id] = screen;
            }
            return screen;
        }

        private T Instantiate<T>(string prefab) where T : Component
        {
            NguiManager nguiManager;
            PrefabsManagerNGUI prefabsManager;
            SingletonManager.Get(out nguiManager);
            SingletonManager.Get(out prefabsManager);
            return prefabsManager.InstantiateNGUIIn<T>(prefab, nguiManager.UiRoot.LoadingPanel.gameObject);
        }
    }
}
