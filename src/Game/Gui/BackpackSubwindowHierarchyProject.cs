/*
 * Scene references for a backpack subwindow's contents table, scroll view, description and title
 * labels.
 */
using UnityEngine;

namespace Game.Gui
{
    public class BackpackSubwindowHierarchyProject : MonoBehaviour
    {
      public UITable ContentsTable;
      public UIScrollView ScrollView;
      public UILabel DescriptionLabel;

      public UILabel BackpackTitle;
    }
}
