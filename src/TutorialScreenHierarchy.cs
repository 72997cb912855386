/*
 * Holds the tutorial screen's texture, next and play buttons, description and its image list.
 */
using UnityEngine;

public class TutorialScreenHierarchy : MonoBehaviour {
	public UIWidget widget;
	public UITexture texture;
	public UIButton nextButton;
	public UILabel nextButtonLabel;
	public UIButton playButton;
	public UILabel playButtonLabel;
	public UILabel description;

	public Texture[] tutorialImages;
}
