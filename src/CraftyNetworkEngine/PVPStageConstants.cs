/*
 * Five integer PVP stage constants, valued zero to four, from idle to no players.
 */
namespace CraftyNetworkEngine
{
	public class PVPStageConstants
	{
		public const int PVP_STAGE_IDLE = 0;
		public const int PVP_STAGE_BATTLE = 1;
		public const int PVP_STAGE_HIDE = 2;
		public const int PVP_STAGE_SEEK = 3;
		public const int PVP_STAGE_NO_PLAYERS = 4;
	}
}
