/*
 * Holds inspector references to a winstreak panel's progress slider and value, timer, reward
 * button, icon and border.
 */
using UnityEngine;

public class WinstreakPanelHierarchy : MonoBehaviour {
	public UISlider progressSlider;
	public UILabel progressValue;
	public UILabel timerLabel;
	public UIButton getRewardButton;
	public UISprite icon;
	public UISprite border;
}
