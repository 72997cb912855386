/*
 * Scene references for a level-completed window: the title, trophy, secret and time labels, the
 * restart, finish and next buttons with their labels, the star sprites and a buttons grid.
 */
using UnityEngine;

public class LevelCompletedWindowHierarchy : MonoBehaviour
{
  public UILabel title;

  public UILabel trophyLabel;
  public UILabel secretLabel;

  public UILabel timeLabel;
  public UILabel actualTimeLabel;

  public UILabel restartButtonLabel;
  public UIButton restartButton;

  public UILabel finishButtonLabel;
  public UIButton finishButton;

  public UILabel nextButtonLabel;
  public UIButton nextButton;

  public UISprite[] stars;
  public UISprite timeStar;
  public UISprite secretStar;

  public UIGrid buttonsGrid;
}
