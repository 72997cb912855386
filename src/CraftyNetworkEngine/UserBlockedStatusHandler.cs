/*
 * Reacts to HTTP status 0x25b by showing the localized banned-user dialog, whose ok callback
 * restarts the game. The constructor registers Check with HttpOnlineManager, so HttpOnlineManager
 * must already be registered when an instance is created. Check returns true only for that status
 * and false for every other.
 */
namespace CraftyNetworkEngine
{
    using SolleTo.GameStates;
    using EvriNex.Splashes;
    using System;

    public class UserBlockedStatusHandler
    {
        public UserBlockedStatusHandler()
        {
            HttpOnlineManager manager = SingletonManager.Get<HttpOnlineManager>();
            manager.SubscribeToStatus(new Func<int, string, bool>(this.Check));
        }

        private bool Check(int status, string error)
        {
            if (status == 0x25b)
            {
                DialogWindowManager manager;
                SingletonManager.Get<DialogWindowManager>(out manager);
                manager.ShowMessage(Localisations.Get("UI_Auth_Banned"), () => GameStateSwitcher.RestartGame(), "ok");
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
