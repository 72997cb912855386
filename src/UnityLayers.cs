/// <summary>
/// Unity layer indices as constants; a mask for one layer is 1 &lt;&lt; index, so Enemy gives
/// 16384.
/// </summary>
public class UnityLayers
{
	public const int Default = 0;
	public const int TransparentFX = 1;
	public const int Ignore_Raycast = 2;
	public const int Water = 4;
	public const int UI = 5;
	public const int VoxelEnviroment = 8;
	public const int HandEnviroment = 9;
	public const int PlayerRigidBody = 10;
	public const int PassableObject = 11;
	public const int ImpassableObject = 12;
	public const int Enemy = 14;
	public const int Friend = 15;
	public const int UIChests = 16;
}
