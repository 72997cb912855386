/*
 * Defines the pvp_info request, which carries no fields beyond the base envelope.
 */
namespace RemoteData.Broad
{
    public class PvpInfoLuaCommand : RemoteLuaCommand
    {
        public PvpInfoLuaCommand()
        {
            cmd = "pvp_info";
        }
    }
}
