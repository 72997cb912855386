/*
 * Builds a star-rating window from its NGUI prefab and reports each star click through Rated as a
 * zero-based index. Clicking a star fills it and every star before it. The close buttons only
 * raise ClosedForNow, so closing the window is left to its subscribers. Localize,
 * SwitchToSmileState and SwitchToSadState set the texts and choose which of the two containers is
 * shown.
 */
using static Content.ContentMap;
using SolleTo.Utils;
using EvriNex;
using EvriNex.Infrastructure;
using UnityEngine;

namespace Game.Gui
{
    public class RateMeWindowProject : GameWindow
    {
        public event System.Action ClosedForNow;
        public event System.Action<int> Rated;

        private string emptySpriteName_;
        private string fullSpriteName_;
        private RateMeWindowHierarchyProject hierarchy_;

        public RateMeWindowProject() : base(false)
        {
            PrefabsManagerNGUI prefabsManager;
            SingletonManager.Get(out prefabsManager);

            hierarchy_ = prefabsManager.InstantiateNGUIIn<RateMeWindowHierarchyProject>("UIRateMeWindowProject", nguiManager.UiRoot.gameObject);
            SetContent(hierarchy_.transform, true, true, false, false, false);

            ButtonSet.Up(hierarchy_.closeOkButton, CloseForNow, ButtonSetGroup.InWindow);
            ButtonSet.Up(hierarchy_.closeOutsideButton, CloseForNow, ButtonSetGroup.InWindow);

            // Both sprite names are read from the template stars before SwapSprites(0), which
            // overwrites every star, so this order must hold.
            emptySpriteName_ = hierarchy_.emptyStar.spriteName;
            fullSpriteName_ = hierarchy_.fullStar.spriteName;

            SwapSprites(0);

            for (int i = 0; i < hierarchy_.starsButtons.Length; i++)
            {
                // A C# for loop shares one i across all iterations. The copy gives each click
                // handler its own index.
                int id = i;
                var item = hierarchy_.starsButtons[i];
                EventDelegate.Add(item.onClick, () => Rate(id));
            }
        }

        private void CloseForNow()
        {
            if (ClosedForNow != null)
            {
                ClosedForNow();
            }
        }

        public void Localize()
        {
            hierarchy_.smileTitle.text = UtilsLocalization.Localize("window.rate.smile.title");
            hierarchy_.smileInfo1.text = UtilsLocalization.Localize("window.rate.smile.info1");
            hierarchy_.smileInfo2.text = UtilsLocalization.Localize("window.rate.smile.info2");
            hierarchy_.sadTitle.text = UtilsLocalization.Localize("window.rate.sad.title");
            hierarchy_.sadInfo.text = UtilsLocalization.Localize("window.rate.sad.info");
            hierarchy_.closeOutsideLabel.text = UtilsLocalization.Localize("window.rate.smile.alert");
        }

        /// <summary>
        /// Exactly one of the two containers is active after either switch.
        /// </summary>
        public void SwitchToSmileState()
        {
            hierarchy_.smileContainer.gameObject.SetActive(true);
            hierarchy_.sadContainer.gameObject.SetActive(false);
        }

        public void SwitchToSadState()
        {
            hierarchy_.smileContainer.gameObject.SetActive(false);
            hierarchy_.sadContainer.gameObject.SetActive(true);
        }

        private void Rate(int value)
        {
            // The star index is zero-based and the fill count is one-based. Clicking the third
            // star (id 2) calls SwapSprites(3), which fills stars 0 to 2, while Rated still
            // receives 2.
            SwapSprites(value + 1);

            if (Rated != null)
            {
                Rated(value);
            }
        }

        private void SwapSprites(int rate)
        {
            for (int i = 0; i < hierarchy_.starsButtons.Length; i++)
            {
                var star = hierarchy_.starsButtons[i].GetComponent<UISprite>();
                // A star is full when its index is below rate: with rate 0, every star is empty.
                star.spriteName = rate <= i ? emptySpriteName_ : fullSpriteName_;
            }
        }
    }
}
