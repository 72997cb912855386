/*
 * Holds a reply message with one integer maintenance value read from the AMF object's maintenance
 * key. Deserialize logs it unless silent.
 */
namespace RemoteData.Socket
{
    using Interlace.Amf;

    public class MaintenanceCheckResponse : RemoteMessage
    {
        /// <summary>
        /// Kept as the raw integer read from the AMF source; no meaning is attached to its values
        /// here.
        /// </summary>
        public int maintenance;

        public MaintenanceCheckResponse()
        {
        }

        public MaintenanceCheckResponse(int maintenance)
        {
            this.maintenance = maintenance;
        }

        public override void Deserialize(AmfObject source, bool silent)
        {
            maintenance = GetInt(source, "maintenance");

            if (!silent)
                Log.Online(ToString());
        }
        
        public override string ToString()
        {
            return string.Format ("MaintenanceCheckResponse: maintenance: {0};", maintenance);
		}
    }
}
