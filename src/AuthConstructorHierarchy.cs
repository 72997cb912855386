using UnityEngine;

/// <summary>
/// References to the NGUI title, grid and panels of the auth layout. They are assigned on the
/// GameObject.
/// </summary>
public class AuthConstructorHierarchy : MonoBehaviour
{
	public UILabel title;
	public UIGrid grid;
	public GameObject buttonPanel;
	public GameObject inputPanel;
	public GameObject labelPanel;
	public GameObject togglePanel;
	public GameObject conentPanel;
}
