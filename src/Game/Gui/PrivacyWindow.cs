/*
 * Privacy notice window built on a prefab hierarchy supplied by the caller. The constructor hides
 * the root and wires both buttons. Show activates it, fills the header with the game version and
 * the link label with the agreement link text, and keeps the callback that the OK button invokes.
 * Hide destroys the root, so Show must not be called after it.
 */
using SolleTo.Infrastructure;
using SolleTo.Utils;
using EvriNex;
using EvriNex.Gui;
using Extensions;
using Facebook.Unity;
using UnityEngine;

namespace Game.Gui
{
    public class PrivacyWindow : GameWindow
    {
        private PrivacyWindowHierarchy _root;
        private System.Action _callback;

        public PrivacyWindow(PrivacyWindowHierarchy root) : base(false, false, false)
        {
            _root = root;

            _root.rootGameObject.GetComponent<UIPanel>().depth = 1012;

            _root.rootGameObject.SetActive(false);
            ButtonSet.Up(_root.linkButton, OnClickLink, ButtonSetGroup.Undefined, true, false);
            ButtonSet.Up(_root.okButton, OnClickOk, ButtonSetGroup.Undefined, true, false);
        }

        public void Show(System.Action callback)
        {
            _callback = callback;

            _root.rootGameObject.SetActive(true);

            _root.headerLabel.text = UtilsLocalization.Localize("ui.privacy.header", DataStorage.version);
            _root.linkLabel.text = UtilsLocalization.Localize("ui.privacy.link", "https://www.gamestudio.example/license-agreement");
        }

        public void Hide()
        {
            _root.rootGameObject.SetActive(false);
            Object.Destroy(_root.rootGameObject);
        }


        private void OnClickLink()
        {
            // Takes the link under the last NGUI hit point on the label; a click on plain text
            // yields no URL and does nothing.
            string url = _root.linkLabel.GetUrlAtPosition(UICamera.lastHit.point);
            if (!string.IsNullOrEmpty(url))
            {
                Application.OpenURL(url);
            }
        }

        private void OnClickOk()
        {
            _callback.SafeInvoke();
        }
    }
}
