using System;
using EvriNex.Splashes;

namespace SolleTo.Infrastructure
{
    /// <summary>
    /// Shows the errors MessageBroadcaster reports as a message box; an error nobody handled is
    /// critical: confirming it raises CriticalErrorConfirmed.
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
            }
        }

        public void Dispose()
        {
            if (broadcaster_ != null)
            {
                broadcaster_.ErrorReported -= HandleErrorReported;
            }
        }

        private void HandleErrorReported(object sender, ErrorEventArguments e)
        {
            if (e.handled)
            {
                return;
            }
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
