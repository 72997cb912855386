/*
 * Holds a target's name label and its go-to-island button and label.
 */
using UnityEngine;

public class TargetHierarchy : MonoBehaviour {
	public UILabel nameLabel;
	public UIButton goToIslandButton;
	public UILabel goToIslandLabel;
}
