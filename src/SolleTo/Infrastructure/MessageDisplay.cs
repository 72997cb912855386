/*
 * On construction this subscribes to the MessageBroadcaster singleton, if one exists, and Dispose
 * removes those handlers. Info messages become localised lines in the popup. Each unhandled error
 * is marked handled and shown in a dialog, and confirming that dialog raises
 * CriticalErrorConfirmed. If there is no broadcaster, the instance does nothing.
 */
using System;
using EvriNex.Splashes;

namespace SolleTo.Infrastructure
{
    /// <summary>
    /// Shows the errors MessageBroadcaster reports as a message box; an error nobody handled is
    /// critical: confirming it raises CriticalErrorConfirmed. Notices for the player (Info) go to
    /// the popup message box (NguiManager.uiPopUp).
    /// </summary>
    public class MessageDisplay : IDisposable
    {
        public event Action CriticalErrorConfirmed;

        private readonly MessageBroadcaster broadcaster_;

        public MessageDisplay()
        {
            if (SingletonManager.TryGet(out broadcaster_))
            {
                broadcaster_.ErrorReported += HandleErrorReported;
                broadcaster_.MessageReported += HandleMessageReported;
            }
        }

        public void Dispose()
        {
            if (broadcaster_ != null)
            {
                broadcaster_.ErrorReported -= HandleErrorReported;
                broadcaster_.MessageReported -= HandleMessageReported;
            }
        }

        private void HandleMessageReported(object sender, MessageEventArguments e)
        {
            EvriNex.Infrastructure.NguiManager nguiManager;
            // Only Info is shown; Error and Information messages are ignored here. Nothing happens
            // if there is no NguiManager or it has no popup.
            if (e.type == MessageType.Info && SingletonManager.TryGet(out nguiManager) && nguiManager.uiPopUp != null)
            {
                nguiManager.uiPopUp.AddMessage(Localisations.Get(e.Message));
            }
        }

        private void HandleErrorReported(object sender, ErrorEventArguments e)
        {
            if (e.handled)
            {
                return;
            }
            // The flag is set before the dialog is shown, so a handler that runs after this one
            // and checks the flag skips the error. The flag is set even when there is no dialog
            // manager, and then the error is never shown.
            e.handled = true;
            DialogWindowManager dialogWindowManager;
            if (SingletonManager.TryGet(out dialogWindowManager))
            {
                dialogWindowManager.ShowMessage(Localisations.Get(e.Message), HandleConfirmed, "ok");
            }
        }

        private void HandleConfirmed()
        {
            if (CriticalErrorConfirmed != null)
            {
                CriticalErrorConfirmed();
            }
        }
    }
}
