using UnityEngine;

/// <summary>
/// The support id sits in its own label next to a copy button.
/// </summary>
public class SupportIdWindowHierarchy : MonoBehaviour {
	public UILabel title;

	public UILabel supportIdLabel;

	public UIButton copyButton;
	public UILabel copyButtonLabel;
}
