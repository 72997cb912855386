using System;

namespace SolleTo.Infrastructure
{
    /// <summary>
    /// Hands errors and notices from anywhere to the state's displays: the static Report methods
    /// raise the events of the registered broadcaster (and log the message).
    /// </summary>
    public class MessageBroadcaster : Singleton
    {
        public event EventHandler<ErrorEventArguments> ErrorReported;

        /// <summary>
        /// Notices for the player (Info, with a screen position) and debug information text
        /// (Information).
        /// </summary>
        public event EventHandler<MessageEventArguments> MessageReported;

        public static void ReportError(int errorCode, string message)
        {
            Log.Error("[MessageBroadcaster::ReportError] {0}: {1}", errorCode, message);
            MessageBroadcaster broadcaster;
            if (SingletonManager.TryGet(out broadcaster) && broadcaster.ErrorReported != null)
            {
                broadcaster.ErrorReported(broadcaster, new ErrorEventArguments(message, errorCode));
            }
        }

        public static void ReportInfo(string message, float position = 0f)
        {
            Log.Info("[MessageBroadcaster::ReportInfo] {0}", message);
            Raise(null, new MessageEventArguments(message) { type = MessageType.Info, position = position });
        }

        public static void UpdateInformation(object sender, string text)
        {
            Raise(sender, new MessageEventArguments(text) { type = MessageType.Information });
        }

        private static void Raise(object sender, MessageEventArguments args)
        {
            MessageBroadcaster broadcaster;
            if (SingletonManager.TryGet(out broadcaster) && broadcaster.MessageReported != null)
            {
                broadcaster.MessageReported(sender ?? broadcaster, args);
            }
        }

        public override void Dispose()
        {
            ErrorReported = null;
            MessageReported = null;
        }
    }
}
