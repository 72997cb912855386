/*
 * Builds one statistics event sent with the command name stat_event. It holds client time, event
 * id, time since start, a firstLoad integer, client and deploy version strings, and a network
 * type. Serialize takes the base AMF object from GetAmfObject and writes each field under its
 * snake_case key, plus the inherited cmd, ts and sig. It then logs unless silent and returns the
 * object. StatEventsCommand also packs several of these into its events array.
 */
namespace RemoteData.Statistics
{
    using Interlace.Amf;

    public class StatEventCommand : RemoteCommand
    {
        private double ctime;
        private int eventId;
        private double timeFromStart;
        private int firstLoad;
        private string clientVersion;
        private string deployVersion;
        private int netType;

        public StatEventCommand(double ctime, int eventId, double timeFromStart, int firstLoad, string clientVersion, string deployVersion, int netType)
        {
            this.ctime = ctime;
            this.eventId = eventId;
            this.timeFromStart = timeFromStart;
            this.firstLoad = firstLoad;
            this.clientVersion = clientVersion;
            this.deployVersion = deployVersion;
            this.netType = netType;
            // cmd is fixed here, so every serialized instance carries stat_event.
            this.cmd = "stat_event";
        }

        public override AmfObject Serialize(bool silent = false)
        {
            AmfObject amf = base.GetAmfObject();
            amf.Properties["ctime"] = this.ctime;
            amf.Properties["event_id"] = this.eventId;
            amf.Properties["time_from_start"] = this.timeFromStart;
            amf.Properties["first_load"] = this.firstLoad;
            amf.Properties["client_version"] = this.clientVersion;
            amf.Properties["deploy_version"] = this.deployVersion;
            amf.Properties["net_type"] = this.netType;
            amf.Properties["cmd"] = this.cmd;
            // ts and sig are inherited and never set in this class, so their values come from the
            // base command.
            amf.Properties["ts"] = this.ts;
            amf.Properties["sig"] = this.sig;
            if (!silent)
            {
                Log.Online(this.ToString(), new object[0]);
            }
            return amf;
        }

        public override string ToString()
        {
            return string.Format("StatEventCommand: ctime: {0}; eventId: {1}; timeFromStart: {2}; firstLoad: {3}; clientVersion: {4}; deployVersion: {5}; netType: {6};", new object[] { this.ctime, this.eventId, this.timeFromStart, this.firstLoad, this.clientVersion, this.deployVersion, this.netType });
        }
    }
}
