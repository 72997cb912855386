/*
 * Names the game states as power-of-two flags from 1 to 256, plus composite masks built by ORing
 * them: PVP is 8|16|64|128|256 = 472, Voxels, InGame and Connection all equal 472|2|4 = 478, and
 * Reset equals Enter.
 */
using SolleTo.Utils;

public class GameStateType
{
	public const int Enter = 1;

	public const int Lobby = 2;

	public const int Level = 4;

	public const int SoloPVP = 8;

	public const int TeamPVP = 16;

	public const int DebugActor = 32;

	public const int Sandbox = 64;

	public const int HideNSeek = 128;

	public const int CapturePointPVP = 256;

	public const int PVP = 472;

	public const int Voxels = 478;

	public const int InGame = 478;

	public const int Connection = 478;

	public const int Reset = 1;

	/// <summary>
	/// 4|472: solo levels and every match mode, the states with combat.
	/// </summary>
	public const int SINGLE_OR_MULTIPLAYER_BIT = 476;

	public static string ToString(int state)
	{
		switch (state)
		{
		case 1:
			return "1:Enter";
		case 2:
			return "2:Lobby";
		case 4:
			return "4:Level";
		case 8:
			return "8:SoloPVP";
		case 16:
			return "16:TeamDeathmatch";
		case 32:
			return "32:DebugActor";
		case 64:
			return "64:Sandbox";
		case 128:
			return "128:HideNSeek";
		case 256:
			return "256:CapturePointPVP";
		// Composite masks are not listed, so ToString(472) returns "472:undefined".
		default:
			return $"{state}:undefined";
		}
	}
}
