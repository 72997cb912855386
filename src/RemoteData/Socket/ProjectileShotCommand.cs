/*
 * Builds the projectile_shot request: the constructor stores a shot id and a direction split into
 * three doubles. Serialize writes them as id, direction_x, direction_y and direction_z next to
 * cmd, ts and sig in the object from GetAmfObject, and logs ToString unless silent is true.
 */
using Interlace.Amf;

namespace RemoteData.Socket
{
    public class ProjectileShotCommand : RemoteCommand
    {
        private readonly int id;
        private readonly double directionX;
        private readonly double directionY;
        private readonly double directionZ;

        public ProjectileShotCommand(int id, double directionX, double directionY, double directionZ)
        {
            this.id = id;
            this.directionX = directionX;
            this.directionY = directionY;
            this.directionZ = directionZ;
            this.cmd = "projectile_shot";
        }

        /// <summary>
        /// The fields are readonly and set once in the constructor, so repeated Serialize calls
        /// produce the same payload apart from whatever ts and sig hold at the time.
        /// </summary>
        public override AmfObject Serialize(bool silent = false)
        {
            AmfObject obj = GetAmfObject();
            obj.Properties["id"] = id;
            obj.Properties["direction_x"] = directionX;
            obj.Properties["direction_y"] = directionY;
            obj.Properties["direction_z"] = directionZ;
            obj.Properties["cmd"] = cmd;
            obj.Properties["ts"] = ts;
            obj.Properties["sig"] = sig;
            if (!silent)
                Log.Online(ToString());
            return obj;
        }

        public override string ToString()
        {
            return string.Format("ProjectileShotCommand: id: {0}; directionX: {1}; directionY: {2}; directionZ: {3};",
                id, directionX, directionY, directionZ);
        }
    }
}
