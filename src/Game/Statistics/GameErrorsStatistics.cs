/*
 * Reports client error events through the deduplicating Send of ProgressStatistics, so each error
 * code is sent at most once per instance.
 */
namespace Game.Statistics
{
    public sealed class GameErrorsStatistics : ProgressStatistics
    {
        #region Methods
        public void Report(GameErrorsEventType errorId, bool sendDelay = false)
        {
            // The enum value is the event id, so REMOTE_COMMAND_NOT_RECIVED_TIMEOUT goes out as
            // 1000.
            Send((int)errorId, sendDelay);
        }
        #endregion Methods

        #region GameErrorsEventType
        public enum GameErrorsEventType
        {
            /// <summary>
            /// не пришла команда с сервера за заданное время
            /// </summary>
            REMOTE_COMMAND_NOT_RECIVED_TIMEOUT = 1000
        }
        #endregion GameErrorsEventType
    }
}
