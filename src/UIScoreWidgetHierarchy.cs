/*
 * Holds the score widget's time label and its tween, the team scores, the score button, and the
 * score and notification labels.
 */
using UnityEngine;

public class UIScoreWidgetHierarchy : MonoBehaviour {

	public UIWidget widget;
	public UIButton button;
	public UILabel timeLabel;
	public TweenScale timeLabelTweenScale;
	public UILabel myTeamScore;
	public UILabel enemyTeamScore;
	public UIWidget teamsWidget;
	public UIWidget scoreButtonWidget;
	public UILabel scoreLabel;
	public UILabel notificationLabel;
}
