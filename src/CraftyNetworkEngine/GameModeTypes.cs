namespace CraftyNetworkEngine
{
	/// <summary>
	/// Простой PvP
	/// Дереватч
	/// Командный Дереватч
	/// Sandbox
	/// Prop Hunt
	/// Захват точки
	/// </summary>
	public class GameModeTypes
	{
		/// <summary>
		/// These ids match mode_id in island content entries. 0 is not a mode, and
		/// MultiPlayerDataStorage treats it as unset.
		/// </summary>
		public const int SIMPLE_PVP = 1;
		public const int DEATHMATCH = 2;
		public const int TEAM_DEATHMATCH = 3;
		public const int SANDBOX = 4;
		public const int HIDE_N_SEEK = 5;
		public const int CAPTURE_POINTS = 6;
	}
}
