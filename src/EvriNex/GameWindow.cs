using System;
using EvriNex.Gui;
using EvriNex.Infrastructure;
using SolleTo.Infrastructure;
using UnityEngine;

namespace EvriNex
{
    /// <summary>
    /// A window: a frame (BasicWindowHierarchy from the UIWindow prefab: panel, container,
    /// background, close button) that WindowsManager shows and hides. The window builds its
    /// content in ViewChanged and puts it into the frame with SetContent.
    /// </summary>
    public abstract class GameWindow : GuiModlule
    {
        protected NguiManager nguiManager;
        protected WindowsManager windowsManager;
        protected PrefabsManagerNGUI prefabsManager;

        private readonly bool useBackground_;
        private readonly bool useCloseButton_;

        public event EventHandler<BoolEventArguments> ViewChanged;

        protected GameWindow(bool useBackground = true, bool useCloseButton = true, bool useAdditionalBackground = false)
        {
            SingletonManager.Get(out nguiManager);
            SingletonManager.Get(out windowsManager);
            SingletonManager.Get(out prefabsManager);
            useBackground_ = useBackground;
            useCloseButton_ = useCloseButton;

            Hierarchy = prefabsManager.InstantiateNGUIIn<BasicWindowHierarchy>(PrefabNamesNGUI.UIWindow, nguiManager.UiRoot.gameObject);
            Hierarchy.name = GetType().Name;
            Hierarchy.backbround.gameObject.SetActive(useBackground);
            Hierarchy.additionalBackbround.gameObject.SetActive(useAdditionalBackground);
            Hierarchy.closeButtonWidget.gameObject.SetActive(useCloseButton);
            ButtonSet.Up(Hierarchy.closeButton, () => windowsManager.ToggleWindow(this), ButtonSetGroup.InWindow);
            Widgets = new UIWidget[0];
            Hierarchy.gameObject.SetActive(false);
        }

        public BasicWindowHierarchy Hierarchy { get; private set; }

        /// <summary>
        /// The frame's container, where content goes.
        /// </summary>
        public GameObject Conteiner
        {
            get { return Hierarchy.container.gameObject; }
        }

        /// <summary>
        /// The widgets of the content last set.
        /// </summary>
        public UIWidget[] Widgets { get; private set; }

        public bool Visible { get; private set; }

        public bool DontCloseOnBackPanelClick { get; set; }

        /// <summary>
        /// Windows of one group other than 0 close each other.
        /// </summary>
        public int ExclusiveGroup { get; set; }

        public WindowType Type { get; protected set; }

        /// <summary>
        /// Puts content into the frame: centred, enveloped by the frame, left where it is when
        /// already inside, with background and close button on top of the window's own, or at the
        /// bottom of the frame.
        /// </summary>
        public void SetContent(Transform content, bool centered = true, bool envelop = true, bool inContainer = false,
            bool background = false, bool closeButton = false, bool bottomAnchored = false)
        {
            if (!inContainer)
            {
                content.SetParent(Hierarchy.container.transform, false);
            }
            if (centered)
            {
                content.localPosition = Vector3.zero;
            }
            if (bottomAnchored)
            {
                content.localPosition = new Vector3(0f, -Hierarchy.container.height * 0.5f, 0f);
            }
            Hierarchy.backbround.gameObject.SetActive(useBackground_ || background);
            Hierarchy.closeButtonWidget.gameObject.SetActive(useCloseButton_ || closeButton);
            Widgets = content.GetComponentsInChildren<UIWidget>(true);
            if (envelop)
            {
                Hierarchy.envelopContent.targetRoot = content;
                SetEnvelop(Hierarchy.envelopContent);
            }
        }

        /// <summary>
        /// Fits the envelope to its content now.
        /// </summary>
        public void SetEnvelop(EnvelopContent envelop)
        {
            if (envelop.targetRoot == null)
            {
                envelop.targetRoot = Hierarchy.container.transform;
            }
            envelop.Execute();
        }

        public virtual void Clear()
        {
        }

        /// <summary>
        /// Shows the window, or hides it when visible.
        /// </summary>
        public void ToggleWindow()
        {
            windowsManager.ToggleWindow(this);
        }

        protected static void Destroy(UnityEngine.Object obj)
        {
            UnityEngine.Object.Destroy(obj);
        }

        public void Destroy()
        {
            if (Hierarchy != null)
            {
                UnityEngine.Object.Destroy(Hierarchy.gameObject);
                Hierarchy = null;
            }
        }

        /// <summary>
        /// A visible window leaves WindowsManager first, so it doesn't stay listed as open.
        /// </summary>
        public override void Dispose()
        {
            if (Visible)
            {
                windowsManager.ToggleWindow(this);
            }
            Clear();
            Destroy();
        }

        /// <summary>
        /// Called by WindowsManager: shows or hides the frame and tells the window.
        /// </summary>
        internal void SetVisible(bool visible)
        {
            Visible = visible;
            if (visible)
            {
                Hierarchy.gameObject.SetActive(true);
            }
            if (ViewChanged != null)
            {
                ViewChanged(this, new BoolEventArguments(visible));
            }
            if (!visible && Hierarchy != null)
            {
                Hierarchy.gameObject.SetActive(false);
            }
        }
    }
}
