/*
 * One shop category tab: it shows a localised title for its numeric type, switches between gold
 * and pale gradients through Active and Inactive, and reports its type on click.
 */
using System;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using EvriNex.Sounds;
using UnityEngine;

namespace Game.Gui
{
    public class ShopHudTab : MonoBehaviour
    {
        public UILabel label;
        public UISprite icon;
        public int type;
        private bool _active;
        public Action<int> onClick = _ => {};

        public bool IsActive => _active;

        private void Start()
        {
            // The key is built from the type, e.g. type 3 localises ui.shop.tab.3.
            label.text = string.Format("ui.shop.tab.{0}", type).Localize();
        }

        public void Active()
        {
            _active = true;
            icon.gradientTop = NGUIMath.HexToColor(0xffff28ff);
            icon.gradientBottom = NGUIMath.HexToColor(0xffd501ff);
            label.gradientTop = NGUIMath.HexToColor(0xffff28ff);
            label.gradientBottom = NGUIMath.HexToColor(0xffd501ff);
        }

        public void Inactive()
        {
            _active = false;
            icon.gradientTop = NGUIMath.HexToColor(0xf1ffebff);
            icon.gradientBottom = NGUIMath.HexToColor(0xbac7beff);
            label.gradientTop = NGUIMath.HexToColor(0xf1ffebff);
            label.gradientBottom = NGUIMath.HexToColor(0xbac7beff);
        }

        public void OnClick()
        {
            onClick.Invoke(type);
            // _active is read after onClick runs, so a handler that activates this tab during that
            // call skips the sound.
            if (!_active)
            {
                SingletonManager.Get<SoundManagerBridge>().SoundClick();
            }
        }
    }
}
