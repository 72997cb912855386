/*
 * Integer status constants: OK is zero, and each named error has its own nonzero value, in the
 * 600, 1000, 1100 and 1200 ranges.
 */
namespace CraftyNetworkEngine.Sockets
{
	public class SocketsServerStatus
	{
		public const int ERR_COOLDOWN = 1200;
		public const int ERR_NOT_AUTHORIZED_CONNECT = 1006;
		public const int ERR_ONLINE_LIMIT = 1203;
		public const int ERR_SESSION_EXPIRED = 601;
		public const int ERR_TARGET_DEAD = 1202;
		public const int ERR_TARGET_UNKNOWN = 1204;
		public const int ERR_YOU_DEAD = 1201;
		public const int ERR_INSTANCE_STATE = 1205;
		public const int ERR_YOUR_SIDE = 1206;
		public const int ERR_WRONG_STAGE = 1207;
		public const int ERR_UNKNOWN_PROJECTILE = 1208;
		public const int ERR_VOXEL_NOT_EMPTY = 1100;
		public const int ERR_VOXEL_IS_EMPTY = 1101;
		public const int OK = 0;
	}
}
