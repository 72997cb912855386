/*
 * Holds level-up labels, a rewards container and a health bar controller, and re-raises a close
 * click as OnCloseTrigger.
 */
using Extensions;
using System;
using UnityEngine;

public class LevelUpWindowHierarchy : MonoBehaviour
{
  public UILabel NewLevelLabel;
  public UILabel OldLevelLabel;
  public UILabel SmallStarLabel;
  public Game.Gui.BonusUnpackController RewardsContainer;
  public LevelupHealthBarController HealthBarController;

  public event Action OnCloseTrigger;

  public void OnCloseTriggerClick()
  {
    OnCloseTrigger.SafeInvoke();
  }
}
