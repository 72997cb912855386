using UnityEngine;

using Game.Gui;

/// <summary>
/// BackButton uses the BackButtonWidget type, not a plain UIButton.
/// </summary>
public class SweetHomeHierarchy : MonoBehaviour {
	public UITexture BackgroundTexture;
	public UITexture DiamondTexture;

	public BackButtonWidget BackButton;
}
