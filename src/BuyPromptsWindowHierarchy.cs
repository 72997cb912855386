/*
 * References to a buy window's title, description, count and price labels and its buy button.
 */
using UnityEngine;

public class BuyPromptsWindowHierarchy : MonoBehaviour
{
  public UILabel title;
  public UILabel description;
  public UILabel promptsCount;
  public UILabel promptsPrice;

  public UIButton buyButton;
}
