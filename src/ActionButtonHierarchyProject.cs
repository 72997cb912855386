/*
 * Scene references for an action button's widget, button, icon, cooldown sprite and input
 * instance.
 */
using UnityEngine;
using SolleTo.Infrastructure;

public class ActionButtonHierarchyProject : MonoBehaviour
{
  public UIWidget widget;
  public UIButtonExtended button;
  public UISprite icon;
  public UISprite cooldownSprite;
  public InputInstance inputInstance;
}
