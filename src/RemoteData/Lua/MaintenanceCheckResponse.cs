/*
 * Decodes the integer maintenance from a maintenance-check reply held in an AMF object and logs it
 * unless silent is set.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
    public class MaintenanceCheckResponse : RemoteMessage
    {
        public int maintenance;

        /// <summary>
        /// Lets a caller build the reply directly without an AMF source.
        /// </summary>
        public MaintenanceCheckResponse(int maintenance)
        {
            this.maintenance = maintenance;
        }

        public MaintenanceCheckResponse() {}

        public override void Deserialize(AmfObject source, bool silent)
        {
            maintenance = GetInt(source, "maintenance");

            if (!silent)
            {
                Log.Online(ToString());
            }
        }

        public override string ToString()
        {
            return string.Format("MaintenanceCheckResponse: maintenance: {0};", maintenance);
        }
    }
}
