using UnityEngine;

/// <summary>
/// Holds the widget and title label of the wait screen.
/// </summary>
public class WaitScreenHierarchy : MonoBehaviour
{
	public UIWidget widget;
	public UILabel title;
}
