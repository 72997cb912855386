/*
 * Holds a tabbed window's references: title, close button, model holder, actor button, and per-tab
 * arrays of buttons, labels, toggles, tweens and item icons.
 */
using UnityEngine;

public class TabsWindowHierarchy : MonoBehaviour {
	public UILabel title;
	public UIWidget tabsWidget;
	public UIWidget background;
	public UIButton closeButton;
	public UILabel closeButtonLabel;
	public GameObject modelHolder;

	public UIButton actorButton;
	public UIButton[] tabButtons;
	public UILabel[] tabLabels;
	public UISprite[] toggles;
	public TweenColor[] tweenColorsBack;
	public TweenColor[] tweenColorsLabel;
	public TweenScale[] tweenScales;

	public UISprite[] itemIcons;
}
