using UnityEngine;

/// <summary>
/// Declares no members, so attaching it adds only a findable component type.
/// </summary>
public class CraftWindowHierarchy : MonoBehaviour {

}
