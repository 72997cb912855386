/*
 * Holds inspector references to a level window's title, description, best time, start button with
 * its label, and star sprites.
 */
using UnityEngine;

public class LevelWindowHierarchy : MonoBehaviour {
	public UILabel title;
	public UILabel description;
	public UILabel bestTime;
	public UIButton startButton;
	public UILabel startButtonLabel;
	public UISprite[] stars;
}
