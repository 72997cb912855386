/*
 * Adds a texture widget at depth 999, anchored to the UI root and kept inactive, and flashes it
 * through MyPlayerWhiteBlinkController when the local player's health drops. Resubscribe moves the
 * health handler onto the current player model after detaching it first. Dispose detaches the
 * handler, kills any running fade and destroys the widget.
 */
using DG.Tweening;
using EvriNex;
using EvriNex.Gui;
using EvriNex.Player;
using UnityEngine;

namespace Game.Gui
{
    /// <summary>
    /// A red flash over the screen each time the local player loses health and lives on.
    /// </summary>
    public class MyPlayerHurtControllerProject : HeadUpDisplay
    {
        private const int Depth = 999;
        private const float FlashTime = 0.5f;
        private static readonly Color HurtColor = new Color(1f, 0f, 0f, 0.5f);

        private readonly UITexture flash_;
        private Tweener fade_;
        private MyPlayerManager myPlayerManager_;

        public MyPlayerHurtControllerProject()
        {
            flash_ = NGUITools.AddWidget<UITexture>(nguiManager.UiRoot.gameObject, Depth);
            flash_.SetAnchor(nguiManager.UiRoot.gameObject, 0, 0, 0, 0);
            flash_.gameObject.SetActive(false);
        }

        public override void Resubscribe()
        {
            Unsubscribe();
            if (SingletonManager.TryGet(out myPlayerManager_) && myPlayerManager_.model != null)
            {
                myPlayerManager_.model.HealthChanged += HandleHealthChanged;
            }
        }

        private void Unsubscribe()
        {
            if (myPlayerManager_ != null && myPlayerManager_.model != null)
            {
                myPlayerManager_.model.HealthChanged -= HandleHealthChanged;
            }
        }

        private void HandleHealthChanged(int prev, int current, string attackerId, bool isHeadshot)
        {
            // A drop to zero or below gives no flash, so the killing hit does not flash; heals and
            // unchanged values are ignored as well.
            if (current < prev && current > 0)
            {
                // fade_ is passed by ref, so the tween stored there is the one Dispose kills.
                MyPlayerWhiteBlinkController.Flash(flash_, HurtColor, FlashTime, ref fade_);
            }
        }

        public override void Dispose()
        {
            Unsubscribe();
            if (fade_ != null)
            {
                fade_.Kill();
            }
            Object.Destroy(flash_.gameObject);
        }
    }
}
