/*
 * Reads the answer to a projectile shot: the projectile_id value, kept in pProjectileId and logged
 * unless silent.
 */
using Interlace.Amf;

namespace RemoteData.Socket
{
    public class ProjectileShotResponseMessage : RemoteMessage
    {
        public int pProjectileId;

        public override void Deserialize(AmfObject source, bool silent)
        {
            pProjectileId = GetInt(source, "projectile_id");
            if (!silent)
            {
                Log.Online(ToString());
            }
        }

        public override string ToString()
        {
            return string.Format("ProjectileShotResponseMessage: pProjectileId: {0};", pProjectileId);
        }
    }
}
