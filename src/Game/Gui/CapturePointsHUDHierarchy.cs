/*
 * Scene references for a capture-points HUD: a container with an item template, and the current
 * point's widget, labels, sprites and progress bar.
 */
using EvriNex.Windows;
using UnityEngine;

namespace Game.Gui
{
  public class CapturePointsHUDHierarchy : MonoBehaviour 
  {
    public UIWidget container;
    public CapturePointsHUDItem template;

    public UIWidget currPoint;
    public UILabel currPointTitle;
    public UISprite currPointBack;
    public UISprite currPointProgressBack;
    public UISprite currPointProgressSprite;
    public UIProgressBar currPointProgress;
    public UILabel currPointNotif;

    /// <summary>
    /// Title colours for the current point, filled in through the inspector.
    /// </summary>
    public Color[] currPointTitleColors;
  }
}
