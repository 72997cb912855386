/*
 * Kinds of broadcast message; MessageDisplay shows only Info messages, in the popup.
 */
namespace SolleTo.Infrastructure
{
    public enum MessageType
    {
        Info,
        Error,
        Information
    }
}
