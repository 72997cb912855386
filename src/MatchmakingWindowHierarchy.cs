/*
 * Holds inspector-set move and final delay times, plus references to the matchmaking window's
 * header, bottom label, items container and description widgets.
 */
using UnityEngine;

using UI.Hierarchy;

public class MatchmakingWindowHierarchy : MonoBehaviour {
	public float MoveTime;
	public float FinalDelayTime;

	public UILabel HeaderLabel;
	public GameObject BottomLabel;

	public GameObject ItemsContainer;

	public UILabel Description;
	public UIWidget DescriptionMode;
	public UILabel DescriptionModeLabel;
}
