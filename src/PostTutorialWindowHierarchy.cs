/*
 * Holds inspector references to a post-tutorial window's description and start button with its
 * label.
 */
using UnityEngine;

public class PostTutorialWindowHierarchy : MonoBehaviour {
	public UILabel description;
	public UIButton startButton;
	public UILabel startButtonLabel;
}
