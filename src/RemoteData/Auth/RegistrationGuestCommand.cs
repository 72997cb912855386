/*
 * Builds the registration_guest request as an AMF object: the base class supplies the common
 * envelope, and Serialize adds the device fields, the push token and the not-from-store flag. Set
 * pushToken and notFromStore before calling Serialize; left alone they go out as null and 0.
 */
using Interlace.Amf;

namespace RemoteData.Auth
{
    /// <summary>
    /// Registers a guest account for the device. A user id known from an earlier install is sent
    /// with its crystals as user_id and crystals; otherwise both keys are left out.
    /// </summary>
    public class RegistrationGuestCommand : RemoteCommand
    {
        private string pf;
        private string locale;
        private string udid;
        private string version;
        private string bundleId;
        /// <summary>
        /// Null unless the second constructor ran. Serialize checks it to decide whether user_id
        /// and crystals are sent at all.
        /// </summary>
        private int? userId;
        private int? crystals;
        public string pushToken;
        public int notFromStore;

        public RegistrationGuestCommand(string pf, string locale, string udid, string version, string bundleId)
        {
            this.pf = pf;
            this.locale = locale;
            this.udid = udid;
            this.version = version;
            this.bundleId = bundleId;
            cmd = "registration_guest";
        }

        public RegistrationGuestCommand(string pf, string locale, string udid, string version, string bundleId, int userId, int crystals)
            : this(pf, locale, udid, version, bundleId)
        {
            this.userId = userId;
            this.crystals = crystals;
        }

        public override AmfObject Serialize(bool silent = false)
        {
            AmfObject obj = base.Serialize(silent);
            obj.Properties["pf"] = pf;
            obj.Properties["locale"] = locale;
            obj.Properties["udid"] = udid;
            obj.Properties["version"] = version;
            obj.Properties["bundle_id"] = bundleId;
            obj.Properties["push_token"] = pushToken;
            obj.Properties["not_from_store"] = notFromStore;
            // Only userId is tested, so crystals always travels with it. With the first
            // constructor both stay null and neither key appears.
            if (userId.HasValue)
            {
                obj.Properties["user_id"] = userId;
                obj.Properties["crystals"] = crystals;
            }
            if (!silent)
            {
                Log.Online("RegistrationGuestCommand: pf: {0}; locale: {1}; version: {2}; userId: {3};", pf, locale, version, userId);
            }
            return obj;
        }
    }
}
