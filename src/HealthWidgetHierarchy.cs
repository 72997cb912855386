/*
 * Scene references for a health widget's button, icon, value label and timer label.
 */
using UnityEngine;

public class HealthWidgetHierarchy : MonoBehaviour
{
  public UIButton button;
  public UISprite healthIcon;
  public UILabel healthLabel;
  public UILabel timerLabel;
}
