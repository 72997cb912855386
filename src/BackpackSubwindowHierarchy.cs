/*
 * Exposes serialized references to the backpack subwindow's contents table, scroll view and
 * labels.
 */
using UnityEngine;

public class BackpackSubwindowHierarchy : MonoBehaviour
{
	public UITable ContentsTable;
	public UIScrollView ScrollView;
	public UILabel DescriptionLabel;
	public UILabel BackpackTitle;
}
