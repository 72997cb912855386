using Interlace.Amf;

namespace RemoteData.Socket
{
    /// <summary>
    /// The local player's position, rotation, action and time (ms since the level loaded), sent
    /// every network tick; one instance is filled and resent, with no reply.
    /// </summary>
    public class PlayerStateCommand : RemoteCommand
    {
        public VectorMessage position;
        public VectorMessage rotation;
        public int action;
        public int time;

        public PlayerStateCommand(VectorMessage position, VectorMessage rotation, int action, int time)
        {
            this.position = position;
            this.rotation = rotation;
            this.action = action;
            this.time = time;
            cmd = "player_state";
        }

        public override AmfObject Serialize(bool silent = false)
        {
            AmfObject obj = base.Serialize(silent);
            obj.Properties["position"] = position.Serialize();
            obj.Properties["rotation"] = rotation.Serialize();
            obj.Properties["action"] = action;
            obj.Properties["time"] = time;
            return obj;
        }
    }
}
