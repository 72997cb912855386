using DG.Tweening;
using EvriNex.Gui;
using UnityEngine;

namespace EvriNex
{
    /// <summary>
    /// A white flash over the whole screen that fades back to the game.
    /// </summary>
    public class MyPlayerWhiteBlinkController : HeadUpDisplay
    {
        private const int Depth = 1000;

        private readonly UITexture flash_;
        private Tweener fade_;

        public MyPlayerWhiteBlinkController()
        {
            flash_ = NGUITools.AddWidget<UITexture>(nguiManager.UiRoot.gameObject, Depth);
            flash_.SetAnchor(nguiManager.UiRoot.gameObject, 0, 0, 0, 0);
            flash_.gameObject.SetActive(false);
        }

        public void BlinkWhite(float time)
        {
            Flash(flash_, Color.white, time, ref fade_);
        }

        /// <summary>
        /// Shows the overlay in the colour and fades it out over time seconds; a flash still
        /// running is cut short.
        /// </summary>
        public static void Flash(UITexture overlay, Color color, float time, ref Tweener fade)
        {
            if (fade != null)
            {
                fade.Kill();
            }
            overlay.color = color;
            overlay.gameObject.SetActive(true);
            fade = DOTween.To(() => overlay.alpha, alpha => overlay.alpha = alpha, 0f, time)
                .OnComplete(() => overlay.gameObject.SetActive(false));
        }

        public override void Dispose()
        {
            if (fade_ != null)
            {
                fade_.Kill();
            }
            Object.Destroy(flash_.gameObject);
        }
    }
}
