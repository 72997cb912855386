/*
 * Scene references for a currency widget's button, crystal and coin labels, and background.
 */
using UnityEngine;

namespace Game.Gui
{
  public class CrystalWidgetHierarchyProject : MonoBehaviour
  {
    public UIButton button;
    public UILabel crystalLabel;
    public UILabel coinsLabel;
    public UIWidget background;
  }
}
