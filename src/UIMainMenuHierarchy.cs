/*
 * Holds the main menu's grids, bottom group, music and sound toggles, and language button and
 * flag.
 */
using UnityEngine;

public class UIMainMenuHierarchy: MonoBehaviour
{
	public UIGrid BaseGrid;
	public UIGrid LineGrid;
	[Space(10)]
	public GameObject BottomGroup;
	[Space(10)]
	public UIToggle toggleMusic;
	public UIToggle toggleSound;
	public UIButton buttonLanguage;

	[Space(10)]
	public UISprite languageFlag;

}
