/// <summary>
/// Serializable holder for a single support id string.
/// </summary>
[System.Serializable]
public class PlayerSupportId
{
	public string supportId;
}
