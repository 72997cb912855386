/*
 * Five integer side constants, valued zero to four, for PVP sides.
 */
namespace CraftyNetworkEngine
{
	public class PVPSideConstants
	{
		public const int SIDE_0 = 0;
		public const int SIDE_1 = 1;
		public const int SIDE_2 = 2;
		public const int SIDE_HIDE = 3;
		public const int SIDE_SEEK = 4;
	}
}
