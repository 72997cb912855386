/*
 * Turns status codes reported by HttpOnlineManager into reactions for the player. Input-validation
 * errors show a dialog with no follow-up. General, maintenance and online-limit errors show a
 * dialog whose OK restarts the game. A wrong game state is only logged, and an expired or
 * mismatched session restarts the game at once. The constructor registers Check with the manager,
 * so creating an instance is all the wiring it needs.
 */
using EvriNex.Splashes;
using SolleTo.GameStates;

namespace CraftyNetworkEngine
{

    public class AuthFaledStatusHandler
    {
        public AuthFaledStatusHandler()
        {
            var httpOnline = SingletonManager.Get<HttpOnlineManager>();
            httpOnline.SubscribeToStatus(Check);
        }

        /// <summary>
        /// Returns true for every code listed and false for any other, so ERR_USER_BLOCKED (603)
        /// falls through to false.
        /// </summary>
        private bool Check(int status, string error) {
            switch (status) {
                case HttpAuthStatus.ERR_INPUT_EMAIL_LENGTH:
                case HttpAuthStatus.ERR_INPUT_EMAIL_FORMAT:
                case HttpAuthStatus.ERR_INPUT_EMAIL_UNIQUE:
                case HttpAuthStatus.ERR_INPUT_PASSWD_LENGTH:
                case HttpAuthStatus.ERR_INPUT_NAME_LENGTH:
                    Show(error, false);
                    return true;
                case HttpAuthStatus.ERR_WRONG_GAME_STATE:
                    Log.Error(string.Format("Error {0}: {1}", status, error));
                    return true;
                case HttpAuthStatus.ERR_UNKNOWN_ERROR:
                    Show(string.Format("Error {0}: {1}", status, error));
                    return true;
                case HttpAuthStatus.ERR_PROJECT_MAINTENANCE:
                    Show("Error_ERR_PROJECT_MAINTENANCE");
                    return true;
                case HttpAuthStatus.ERR_ONLINE_LIMIT:
                    Show("UI_PvpServerUnavalible");
                    return true;
                case HttpAuthStatus.ERR_SESSION_EXPIRED:
                case HttpAuthStatus.ERR_SESSION_MISMATCH:
                    Log.Warning("{0}, restarting...", error);
                    GameStateSwitcher.RestartGame();
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Created on the first error dialog and reused, so every later error dialog shares one
        /// restart delegate.
        /// </summary>
        static System.Action tryAgain;

        /// <summary>
        /// With error true, OK restarts the game; with false, the localised text is shown with no
        /// callback.
        /// </summary>
        private void Show(string message, bool error = true) {
            DialogWindowManager manager;
            SingletonManager.Get(out manager);
            
            if (error) {                
                manager.ShowMessage(Localisations.Get(message), tryAgain ?? (tryAgain = GameStateSwitcher.RestartGame), "ok");
            } else {
                manager.ShowMessage(Localisations.Get(message), null, "ok");
            }
        }
    }
}
