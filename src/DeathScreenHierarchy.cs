/*
 * Exposes serialized references to the death screen's description and its respawn and quit buttons
 * with labels.
 */
using UnityEngine;

public class DeathScreenHierarchy : MonoBehaviour
{
	public UIWidget widget;
	public UILabel description;

	public UIButton respawnButton;
	public UILabel respawnLabel;
	public UIButton quitButton;
	public UILabel quitLabel;
}
