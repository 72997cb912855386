/*
 * Holds scene references for the lobby recommendation panel's icon, description, shop button and
 * icon-loading widget.
 */
using UnityEngine;

namespace Game.Gui
{
  public class LobbyRecommendationHierarchy : MonoBehaviour
  {
    public UITexture icon;
    public UILabel description;
    public UIButton shopButton;
    public UIWidget crutilkoWidget;
  }
}
