/*
 * Carries one projectile shot: who fired it, a clock value, the projectile id, and position and
 * direction vectors. Deserialize fills these from the keys pers_id, clock, projectile_id, position
 * and direction, reading the two vectors as nested VectorMessage objects, then logs a one-line
 * summary unless silent.
 */
using Interlace.Amf;

namespace RemoteData.Socket
{
    public class ProjectileShotMessage : RemoteMessage
    {
        public string persId;
        public double clock;

        public int projectileId;
        public VectorMessage position;
        public VectorMessage direction;

        public ProjectileShotMessage(string persId, double clock, int projectileId, VectorMessage position, VectorMessage direction)
        {
            this.persId = persId;
            this.clock = clock;

            this.projectileId = projectileId;
            this.position = position;
            this.direction = direction;
        }

        /// <summary>
        /// Leaves the fields at their defaults until Deserialize fills them.
        /// </summary>
        public ProjectileShotMessage()
        {
        }

        public override void Deserialize(AmfObject source, bool silent)
        {
            persId = GetString(source, "pers_id");
            clock = GetDouble(source, "clock");

            projectileId = GetInt(source, "projectile_id");
            position = GetMessage<VectorMessage>(source, "position");
            direction = GetMessage<VectorMessage>(source, "direction");

            if (!silent)
            {
                Log.Online(ToString());
            }
        }

        public override string ToString()
        {
            // Builds a single line with semicolon-separated fields, so one shot shows up as one
            // log entry.
            return string.Format("ProjectileShotMessage: " +
                                 "persId: {0}; " +
                                 "clock: {1}; " +
                                 "projectileId: {2}; " +
                                 "position: {3}; " +
                                 "direction: {4};",
                                 persId, clock, projectileId, position, direction);
        }
    }
}
