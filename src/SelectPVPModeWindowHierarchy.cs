/*
 * Holds inspector references to a PvP mode window's title and the deathmatch and team deathmatch
 * buttons with their labels.
 */
using UnityEngine;

public class SelectPVPModeWindowHierarchy : MonoBehaviour {
	public UIButton deathmatchButton;
	public UILabel deathmatchLabel;
	public UIButton teamDeathmatchButton;
	public UILabel teamDeathmatchLabel;
	public UILabel title;
}
