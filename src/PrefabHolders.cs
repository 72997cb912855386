/// <summary>
/// Gathers string constants, one per prefab holder, each equal to its own name, so callers can
/// refer to a holder by a compile-time constant instead of retyping the text. Because they are
/// const, the values are copied into calling assemblies when those compile, so a change here
/// reaches other assemblies only after they are rebuilt. The class has no instance state or
/// methods.
/// </summary>
public class PrefabHolders
{
	public const string MyPlayerInput = "MyPlayerInput";

	public const string BankPrefabsHolder = "BankPrefabsHolder";

	public const string EvriNexActorsPrefabHolder = "EvriNexActorsPrefabHolder";

	public const string EvriNexSystemPrefabHolder = "EvriNexSystemPrefabHolder";

	public const string EvriNexUIChestsPrefabsHolder = "EvriNexUIChestsPrefabsHolder";

	public const string EvriNexUIElementsPrefabHolder = "EvriNexUIElementsPrefabHolder";

	public const string EvriNexUIFx = "EvriNexUIFx";

	public const string EvriNexUIInventoryPrefabHolder = "EvriNexUIInventoryPrefabHolder";

	public const string EvriNexUIMiscPrefabHolder = "EvriNexUIMiscPrefabHolder";

	public const string EvriNexUIPlayerPrefabHolder = "EvriNexUIPlayerPrefabHolder";

	public const string EvriNexUISplashScreensPrefabHolder = "EvriNexUISplashScreensPrefabHolder";

	public const string CraftyChatPrefabsHolder = "CraftyChatPrefabsHolder";

	public const string CraftyNetworkEngineUIPrefabsHolder = "CraftyNetworkEngineUIPrefabsHolder";

	public const string CraftyVoxelEngineEditorPrefabsHolder = "CraftyVoxelEngineEditorPrefabsHolder";

	public const string CraftyVoxelEngineRuntimePrefabsHolder = "CraftyVoxelEngineRuntimePrefabsHolder";

	public const string KillCamPrefabHolder = "KillCamPrefabHolder";
}
