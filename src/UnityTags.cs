/// <summary>
/// Tag name strings kept as constants for Unity tag checks.
/// </summary>
public class UnityTags
{
	public const string Ever = "Ever";
	public const string SceneTopLevel = "SceneTopLevel";
	public const string MainCamera = "MainCamera";
	public const string Untagged = "Untagged";
	public const string NGUIIgnoreLock = "NGUIIgnoreLock";
}
