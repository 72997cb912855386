/*
 * Collects the root UI's anchor containers, labels, panels, cameras and cursor, so code can place
 * widgets by reference. The HUD classes reach fields with these same names through
 * nguiManager.UiRoot. They use TopRightContainer, CenterMessageContainer, CastBarContainer,
 * TopCenterLabel and TopCenterTweenScale.
 */
using UnityEngine;

public class UIRootHierarchy : MonoBehaviour {
	public UIGrid LeftSideGrid;
	public UIWidget BottomCenterContainer;
	public UILabel BottomCenterLabel;
	public UIWidget BottomCenterButtonContainer;
	/// <summary>
	/// The same-named field is where CastBarHud instantiates its cast bar widget.
	/// </summary>
	public UIWidget CastBarContainer;
	public UIWidget PlayerPanelContainer;
	public UIWidget InventoryButtonContainer;
	public UIWidget MarketButtonContainer;
	public UIWidget BottomLeftContainer;
	public UIWidget closeButtonContainer;
	public UIWidget BottomRightContainer;
	public UIWidget TopLeftContainer;
	public UIWidget TopLeftSecondContainer;
	/// <summary>
	/// The same-named field receives BasicHud's menu button.
	/// </summary>
	public UIWidget TopRightContainer;
	public UIWidget TopRightSecondContainer;
	public UIWidget TopCenterContainer;
	public UIWidget KillerWeaponDescriptionContainer;
	public UIWidget RecommendedToBuyContainer;
	public UIWidget YourKillerContainer;
	/// <summary>
	/// BasicHud.SetDescription writes the same-named label, and LevelTimerHUD writes its countdown
	/// text and color there too, so whichever writes last is what shows.
	/// </summary>
	public UILabel TopCenterLabel;
	/// <summary>
	/// LevelTimerHUD restarts the same-named tween each second once 30 or fewer seconds remain.
	/// </summary>
	public TweenScale TopCenterTweenScale;
	public UILabel TopCenterSecondLabel;
	public UILabel TopRightLabel;
	public UILabel TopLeftLabel;
	public Camera UICamera;
	public Camera ChestsCamera;
	public GameObject ChestsLight;
	public UIWidget Ability1Container;
	public UIWidget Ability2Container;
	public UIWidget Ability3Container;
	public UIWidget JumpButtonContainer;
	public UIWidget ZoomButtonContainer;
	public UIWidget GrenadeButtonContainer;
	public UIWidget PromptsContainer;
	public UILabel TutorialPromptLabel;
	public UIWidget MoveJoystickContainer;
	public UIWidget PlayerInfoContainer;
	/// <summary>
	/// The same-named field is where BasicHud creates the popup message box.
	/// </summary>
	public UIWidget CenterMessageContainer;
	public UIPanel CommmonPanel;
	public UIPanel CursorPanel;
	public UIPanel ControlsPanel;
	public UIPanel BlackBackPanel;
	public UIWidget BlackBackWidget;
	public UIWidget UpperCenterMessageContainer;
	public UIPanel LoadingPanel;
	public UIPanel ChatPanel;
	public UITexture defaultTexture;
	public UICursor Cursor;
	public UIButton BlackBackButton;
}
