namespace RemoteData.Broad
{
    /// <summary>
    /// Keeps the Lua session alive; the reply carries nothing but the status.
    /// </summary>
    public class PingLuaCommand : RemoteLuaCommand
    {
        public PingLuaCommand()
        {
            cmd = "ping";
        }
    }
}
