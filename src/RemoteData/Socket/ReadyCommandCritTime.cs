/*
 * A ReadyCommand that changes nothing but TimerDelay, which it fixes at 7.
 */
namespace RemoteData.Socket
{
    using Interlace.Amf;
    using RemoteData;

    public sealed class ReadyCommandCritTime : ReadyCommand
    {
        protected override float TimerDelay
        {
            get
            {
                return 7f;
            }
        }
    }
}
