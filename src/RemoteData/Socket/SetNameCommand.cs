/*
 * Builds the set_name request, which sends the given name string under the name key beside cmd, ts
 * and sig.
 */
using Interlace.Amf;

namespace RemoteData.Socket 
{
    public class SetNameCommand : RemoteCommand
    {
        private readonly string name;

        public SetNameCommand(string name)
        {
            this.name = name;
            this.cmd = "set_name";
        }

        public override AmfObject Serialize(bool silent = false)
        {
            AmfObject obj = GetAmfObject();
            // The name is stored as given; a null name is written as null, and ToString then shows
            // nothing after name:.
            obj.Properties["name"] = name;
            obj.Properties["cmd"] = cmd;
            obj.Properties["ts"] = ts;
            obj.Properties["sig"] = sig;
            if (!silent)
                Log.Online(ToString());
            return obj;
        }

        public override string ToString()
        {
            return string.Format("SetNameCommand: name: {0};", name);
        }
    }
}
