using UnityEngine;

/// <summary>
/// Base of the hierarchies of the buttons of a scrolling list.
/// </summary>
public class ScrollButtonBaseHierarchy : MonoBehaviour
{
}
