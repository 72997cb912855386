/*
 * References for one language entry: its button, flag sprite, label and mark sprite.
 */
using UnityEngine;

public class LangSelectionItemHierarchy : MonoBehaviour
{
  public UIButton Button;
  public UISprite Flag;
  public UILabel Label;
  public UISprite Mark;
}
