/*
 * Holds a labelled slider with plus and minus buttons. SetWidth resizes its root and foreground
 * together.
 */
using UnityEngine;

public class UISliderHierarchy:MonoBehaviour
{
	public UISlider slider;
	public UILabel descriptionLabel;
	public UILabel valueLabel;
	public UIButton plusButton;
	public UIButton minusButton;

	public UIWidget sliderRoot;
	public UIWidget foreground;

	/// <summary>
	/// Both widgets get the same width, so the foreground matches the root; with no argument the
	/// width is 200.
	/// </summary>
	public void SetWidth(int width = 200)
	{
		sliderRoot.width = width;
		foreground.width = width;
	}
}
