/*
 * References to a buy window's title, description and crystal price labels and its buy button.
 */
using UnityEngine;

public class BuyHealthWindowHierarchy : MonoBehaviour
{
  public UILabel title;
  public UILabel description;
  public UILabel crystalsPrice;

  public UIButton buyButton;
}
