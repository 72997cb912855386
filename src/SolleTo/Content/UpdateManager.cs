using EvriNex.Splashes;
using SolleTo.Infrastructure;
using UnityEngine;

namespace SolleTo.Content
{
    /// <summary>
    /// Marks the build obsolete when the content manager finds that a newer build is required, and
    /// then asks the player to update, opening the store page of that build.
    /// </summary>
    public class UpdateManager : PermanentSingleton
    {
        public bool Obsolete { get; private set; }

        private ContentManager contentManager_;
        private string url_;

        public override void Init()
        {
            SingletonManager.Get(out contentManager_);
            contentManager_.NewVersionDetected += HandleNewVersionDetected;
        }

        public override void Dispose()
        {
            if (contentManager_ != null)
            {
                contentManager_.NewVersionDetected -= HandleNewVersionDetected;
            }
        }

        public void ShowUpdateMessage()
        {
            SingletonManager.Get<DialogWindowManager>().ShowMessage(Localisations.Get("UI_NewVersion"), OpenStore, "ok");
        }

        private void HandleNewVersionDetected(object sender, MessageEventArguments e)
        {
            url_ = e.Message;
            Obsolete = true;
        }

        private void OpenStore()
        {
            Application.OpenURL(url_);
        }
    }
}
