/*
 * Sends a batch of statistics under the command stat_events. It holds platform, udid, OS version,
 * memory, screen size, language, country and user id, followed by an array of StatEventCommand
 * instances. Serialize writes the scalars under snake_case keys and converts the events with the
 * inherited GetAmfArray. It then adds cmd, ts and sig, logs unless silent, and returns the object.
 */
namespace RemoteData.Statistics
{
    using Interlace.Amf;

    public class StatEventsCommand : RemoteCommand
    {
        private string pf;
        private string udid;
        private string osVersion;
        private int memory;
        private int screenW;
        private int screenH;
        private string lang;
        private string country;
        private int userId;
        private StatEventCommand[] events;

        /// <summary>
        /// The events array is stored by reference, so changes made to it before Serialize show up
        /// in the output.
        /// </summary>
        public StatEventsCommand(string pf, string udid, string osVersion, int memory, int screenW, int screenH, string lang, string country, int userId, StatEventCommand[] events)
        {
            this.pf = pf;
            this.udid = udid;
            this.osVersion = osVersion;
            this.memory = memory;
            this.screenW = screenW;
            this.screenH = screenH;
            this.lang = lang;
            this.country = country;
            this.userId = userId;
            this.events = events;
            // Each contained event keeps its own cmd of stat_event; only this outer object is
            // marked stat_events.
            this.cmd = "stat_events";
        }

        public override AmfObject Serialize(bool silent = false)
        {
            AmfObject amf = base.GetAmfObject();
            amf.Properties["pf"] = this.pf;
            amf.Properties["udid"] = this.udid;
            amf.Properties["os_version"] = this.osVersion;
            amf.Properties["memory"] = this.memory;
            amf.Properties["screen_w"] = this.screenW;
            amf.Properties["screen_h"] = this.screenH;
            amf.Properties["lang"] = this.lang;
            amf.Properties["country"] = this.country;
            amf.Properties["user_id"] = this.userId;
            amf.Properties["events"] = base.GetAmfArray(this.events);
            amf.Properties["cmd"] = this.cmd;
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
            // The log line shows the scalar fields on one line, with the events after it separated
            // by newline-and-tab.
            return string.Format("StatEventsCommand: pf: {0}; udid: {1}; osVersion: {2}; memory: {3}; screenW: {4}; screenH: {5}; lang: {6}; country: {7}; userId: {8};\n events: {9}", new object[] { this.pf, this.udid, this.osVersion, this.memory, this.screenW, this.screenH, this.lang, this.country, this.userId, SolleTo.Utils.ArrayUtils.ArrayToString(this.events, "\n\t") });
        }
    }
}
