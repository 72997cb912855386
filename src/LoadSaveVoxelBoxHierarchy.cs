/*
 * Exposes serialized references for load and save widgets: a save name input and button, and a
 * load scroll view and table with an item prefab.
 */
using UnityEngine;


public class LoadSaveVoxelBoxHierarchy : MonoBehaviour
{
	public UIWidget LoadWidget;

	public UIWidget SaveWidget;
	[Space(10)]
	public UIInput SaveName;
	public UIButton SaveButton;

	[Space(10)]
	public UIScrollView LoadScrollView;
	public UITable LoadTable;
	[Space(10)]
	public GameObject LoadItemPrefab;
}
