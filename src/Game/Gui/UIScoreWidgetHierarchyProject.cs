/*
 * Holds inspector references for a score widget. It has a shared button and notification label,
 * and two variants prefixed tf and cp. Each variant has its own root widget, time label, both team
 * scores and a battle time ending animation.
 */
using UnityEngine;

namespace Game.Gui{
public class UIScoreWidgetHierarchyProject : MonoBehaviour
{
	public UIButton button;
	public UILabel notificationLabel;

	public UIWidget tfWidget;
	public UILabel tfTimeLabel;
	public TweenScale tfTimeLabelTweenScale;
	public UILabel tfMyTeamScore;
	public UILabel tfEnemyTeamScore;
	public UIWidget tfMyTeamCrown;
	public UIWidget tfEnemyTeamCrown;

	/// <summary>
	/// The cp variant shows team progress bars where the tf variant shows team crowns, and only the
	/// tf time label has a scale tween.
	/// </summary>
	public UIWidget cpWidget;
	public UILabel cpTimeLabel;
	public UILabel cpMyTeamScore;
	public UILabel cpEnemyTeamScore;
	public UIProgressBar cpMyTeamProgress;
	public UIProgressBar cpEnemyTeamProgress;

	public ScoreWidgetBattleTimeEndingAnimation tfTimerAnimation;
	public ScoreWidgetBattleTimeEndingAnimation cpTimerAnimation;

}
}
