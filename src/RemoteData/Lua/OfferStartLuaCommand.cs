/*
 * Builds the offer_start request, carrying one in-app product id as inapp_id. The id is fixed at
 * construction and logged unless silent.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
    /// <summary>
    /// Starts the timed offer of an in-app product.
    /// </summary>
    public class OfferStartLuaCommand : RemoteLuaCommand
    {
        /// <summary>
        /// A string id, the same kind that PurchaseLuaCommand sends as inapp.
        /// </summary>
        private string inappId;

        public OfferStartLuaCommand(string inappId)
        {
            this.inappId = inappId;
            cmd = "offer_start";
        }

        public override AmfObject Serialize(bool silent = false)
        {
            AmfObject obj = base.Serialize(silent);
            obj.Properties["inapp_id"] = inappId;
            if (!silent)
            {
                Log.Online("OfferStartLuaCommand: inappId: {0};", inappId);
            }
            return obj;
        }
    }
}
