/*
 * Scene references for a crosshair: the aim and damage sprites, scale tween, panel, reduction and
 * reload aim sprites with their foregrounds, and the enemy distance widget and label.
 */
using UnityEngine;

namespace Game.Gui
{
  public class CrosshairHierarchyProject : MonoBehaviour
  {
    public UISprite aim;
    public UISprite[] aimDamage;
    public TweenScale tweenScale;
    public UIPanel panel;
    public UISprite reductionAim;
    public UISprite reductionAimForeground;
    public UISprite reloadAim;
    public UISprite reloadAimForeground;
    public UIWidget enemyDistanceContaier;
    public UILabel enemyDistanceValue;
  }
}
