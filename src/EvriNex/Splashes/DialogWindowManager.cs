using System;
using EvriNex.Infrastructure;
using UnityEngine;

namespace EvriNex.Splashes
{
    /// <summary>
    /// Shows one dialog at a time over the UI: a message with an ok button, or a question with ok
    /// and cancel. A button closes the dialog, then calls its action.
    /// </summary>
    public class DialogWindowManager : PermanentSingleton
    {
        private UIDialogWindowHierarchy dialog_;

        /// <summary>
        /// Asks to confirm an action; text is a localisation key when localize is set.
        /// </summary>
        public static void AskFor(string text, Action onYes, bool localize = false)
        {
            SingletonManager.Get<DialogWindowManager>().ShowDialogue(localize ? Localisations.Get(text) : text, onYes, null, "ok", "cancel");
        }

        public void ShowMessage(string text, Action onOk, string okText)
        {
            Show(text, onOk, okText);
            dialog_.cancelButton.gameObject.SetActive(false);
        }

        public void ShowDialogue(string text, Action onOk, Action onCancel, string okText, string cancelText)
        {
            Show(text, onOk, okText);
            dialog_.cancelButton.gameObject.SetActive(true);
            dialog_.cancelButtonMessage.text = cancelText;
            ButtonSet.Up(dialog_.cancelButton, () => Answer(onCancel));
        }

        public override void Dispose()
        {
            Close();
        }

        private void Show(string text, Action onOk, string okText)
        {
            Close();
            NguiManager nguiManager;
            PrefabsManagerNGUI prefabsManager;
            SingletonManager.Get(out nguiManager);
            SingletonManager.Get(out prefabsManager);
            dialog_ = prefabsManager.InstantiateNGUIIn<UIDialogWindowHierarchy>(PrefabNamesNGUI.UIDialogWindow, nguiManager.UiRoot.gameObject);
            dialog_.message.text = text;
            dialog_.okButtonMessage.text = okText;
            ButtonSet.Up(dialog_.okButton, () => Answer(onOk));
        }

        private void Answer(Action action)
        {
            Close();
            if (action != null)
            {
                action();
            }
        }

        private void Close()
        {
            if (dialog_ != null)
            {
                dialog_.gameObject.SetActive(false);
                UnityEngine.Object.Destroy(dialog_.gameObject);
                dialog_ = null;
            }
        }
    }
}
