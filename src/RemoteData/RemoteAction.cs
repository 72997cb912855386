using Interlace.Amf;

namespace RemoteData
{
    /// <summary>
    /// One island action (slot move, loot drop...): not sent alone but collected into an
    /// island_actions command, each as an object with its "action" name and keys.
    /// </summary>
    public class RemoteAction
    {
        public string action;

        public virtual AmfObject Serialize(bool silent = false)
        {
            AmfObject obj = GetAmfObject();
            obj.Properties["action"] = action;
            return obj;
        }

        protected AmfObject GetAmfObject()
        {
            return new AmfObject();
        }
    }
}
