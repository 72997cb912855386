namespace RemoteData.Broad
{
    /// <summary>
    /// Asks whether the player is still in a PvP match (the reply's pvp_info).
    /// </summary>
    public class PvpCheckLuaCommand : RemoteLuaCommand
    {
        public PvpCheckLuaCommand()
        {
            cmd = "pvp_check";
        }
    }
}
