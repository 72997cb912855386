/*
 * Holds a battle stats counter's widgets and labels for playmate count, kill count and experience,
 * plus a button.
 */
using UnityEngine;

public class UIBattleStatsCounterWidgetHierarchy : MonoBehaviour {

	public UIWidget widget;
	public UIWidget playmatesCountWidget;
	public UILabel playmatesCountLabel;
	public UIWidget killCountWidget;
	public UILabel killCountLabel;
	public UIWidget expCountWidget;
	public UILabel expCountLabel;
	public UIButton button;
}
