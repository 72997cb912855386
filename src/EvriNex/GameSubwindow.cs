using System;
using EvriNex.Infrastructure;
using SolleTo.Infrastructure;
using UnityEngine;

namespace EvriNex
{
    /// <summary>
    /// A page of a tabbed window: its content (container) is shown and hidden by the window's
    /// SubwindowManager, which tells it through ViewChanged.
    /// </summary>
    public abstract class GameSubwindow
    {
        protected PrefabsManagerNGUI prefabsManager_;
        protected NguiManager nguiManager_;
        protected GameObject container;

        public event EventHandler<BoolEventArguments> ViewChanged;

        protected GameSubwindow()
        {
            SingletonManager.Get(out prefabsManager_);
            SingletonManager.Get(out nguiManager_);
        }

        public bool Visible { get; private set; }

        public virtual void Clear()
        {
        }

        internal void SetVisible(bool visible)
        {
            Visible = visible;
            container.SetActive(visible);
            if (ViewChanged != null)
            {
                ViewChanged(this, new BoolEventArguments(visible));
            }
        }
    }
}
