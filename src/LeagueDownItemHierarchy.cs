/*
 * Holds a league item's widget, labels and icon, and re-raises a UI click as the OnClick event
 * through OnClickEvent.
 */
using Extensions;
using System;
using UnityEngine;

public class LeagueDownItemHierarchy : MonoBehaviour
{
  public UIWidget widget;
  public UILabel titleLabel;
  public UILabel upLabel;
  public UILabel powerValueLabel;
  public UITexture icon;

  public event Action OnClick;

  public void OnClickEvent()
  {
    OnClick.SafeInvoke();
  }
}
