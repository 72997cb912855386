/*
 * Holds inspector references to a prompts widget's button, hint description and hints count
 * labels.
 */
using UnityEngine;

public class PromptsWidgetHierarchy : MonoBehaviour {
	public UIButton button;
	public UILabel hintDescriptionLabel;
	public UILabel hintsCountLabel;
}
