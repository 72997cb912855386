/*
 * Empty MonoBehaviour with no fields or methods, so attaching it adds no behaviour.
 */
using UnityEngine;

namespace Game.Gui
{
  public class CraftWindowHierarchyProject : MonoBehaviour
    {

    }
}
