/*
 * Exposes serialized references for the hide voxels subwindow: content table, scroll view,
 * description and price labels, and the buy, select and pack buttons with their labels.
 */
using UnityEngine;

public class HideVoxelsSubwindowHierarchy : MonoBehaviour
{
	public UITable ContentsTable;
	public UIScrollView ScrollView;

	public UILabel DescriptionLabel;
	public UILabel PriceLabel;

	public UIButton BuyButton;
	public UILabel BuyButtonLabel;
	public UIButton SelectButton;
	public UILabel SelectButtonLabel;
    public UIButton PackButton;
    public UILabel PackButtonLabel;
}
