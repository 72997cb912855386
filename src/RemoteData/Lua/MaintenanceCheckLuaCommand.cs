/*
 * Defines the maintenance_check request, which sends only the base envelope.
 */
namespace RemoteData.Lua
{
    public class MaintenanceCheckLuaCommand : RemoteLuaCommand
    {
        public MaintenanceCheckLuaCommand()
        {
            cmd = "maintenance_check";
        }
    }
}
