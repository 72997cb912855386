/*
 * Adds nothing to CraftSubwindowHierarchy, so it is a separate component type with identical
 * fields.
 */
using UnityEngine;

namespace Game.Gui
{
  public class CraftSubwindowHierarchyProject : CraftSubwindowHierarchy
    {

    }
}
