/*
 * Installs the catch-all reactions to HTTP failures. Init subscribes to HttpOnlineManager's
 * unhandled-error and parse-error events, then creates the per-status handlers. Both event
 * reactions show a localised dialog whose OK restarts the game.
 */
using EvriNex.Splashes;
using SolleTo.GameStates;

namespace CraftyNetworkEngine {
    // Общий обработчик ошибок
    public class HttpErrorHandler : Singleton {

        private DialogWindowManager loadingScreenManager_;

        public HttpErrorHandler() {
        }

        public override void Init() {
            // The dialog manager through which both reactions below show their messages.
            SingletonManager.Get(out loadingScreenManager_);            

            var httpOnline = SingletonManager.Get<HttpOnlineManager>();
            httpOnline.UnhandledError += ReportError;
            httpOnline.ParseError += HandleParseError;

            /* порядок важен, он показывает приоритет обработки */
            new UserBlockedStatusHandler();
            new AuthFaledStatusHandler();
        }

        void HandleParseError() {
            var text = Localisations.Get("UI_NeedToReconnectServer");
            loadingScreenManager_.ShowMessage(text, () => {
                SolleTo.GameStates.GameStateSwitcher.RestartGame();
            }, "ok");
        }

        void ReportError(int status, EvriNex.Server.HttpCommandTask task) {
            // A silent task gets no dialog and no restart, so its error ends here with nothing
            // shown.
            if (task.silent == false) {
                var text = Localisations.Get("UI_AuthFailedMessage");
                loadingScreenManager_.ShowMessage(text, () => {
                    SolleTo.GameStates.GameStateSwitcher.RestartGame();
                }, "ok");
            }
        }
    }
}
