/*
 * Holds a reference to the back button widget, assigned in the scene.
 */
using UnityEngine;

public class ClanHierarchy : MonoBehaviour
{
	public Game.Gui.BackButtonWidget BackButton;
}
