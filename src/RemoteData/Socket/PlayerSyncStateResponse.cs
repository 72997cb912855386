/*
 * Holds the player's health and aid-kit completion value as sent by the server, read from health
 * and aid_kit_complete.
 */
namespace RemoteData.Socket
{
    using Interlace.Amf;

    public class PlayerSyncStateResponse : RemoteMessage
    {
        public int health = 0;
        public int aidKitComplete = 0;

        public PlayerSyncStateResponse(int health, int aidKitComplete)
        {
            this.health = health;
            this.aidKitComplete = aidKitComplete;
        }

        public PlayerSyncStateResponse()
        {
        }

        /// <summary>
        /// Unlike the sibling responses, this method never logs, so the silent flag has no effect
        /// here.
        /// </summary>
        public override void Deserialize(AmfObject source, bool silent)
        {
            this.health = this.GetInt(source, "health", false);
            this.aidKitComplete = this.GetInt(source, "aid_kit_complete", false);
        }

        public override string ToString()
        {
            return string.Format("PlayerSyncStateResponse: health: {0}; aidKitComplete: {1}", this.health, this.aidKitComplete);
        }
    }
}
