using UnityEngine;

/// <summary>
/// The lobby scene's root: its object groups, one shown per lobby HUD state (all of them hidden
/// first).
/// </summary>
public class LobbyHierarchy : MonoBehaviour
{
    public GameObject[] all;
    public GameObject[] lobby;
    public GameObject[] inventory;
    public GameObject[] gotcha;
}
