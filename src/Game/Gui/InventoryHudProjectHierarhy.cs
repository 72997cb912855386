/*
 * Holds scene references for the inventory screen: header widgets for money, back, league and
 * power, the equipment slots, two custom slots, and a kits grid with a kit template.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game.Gui
{
  public class InventoryHudProjectHierarhy : MonoBehaviour
  {
    public MoneyWidget moneyWidget;
    public BackButtonWidget backButtonWidget;
    public LeagueWidget leagueWidget;
    public PowermeterWidget powermeterWidget;

    public List<InventorySlot> slotsList;
    public InventoryCustomSlot customSlotLeft;
    public InventoryCustomSlot customSlotRight;
    public UIGrid kitsGrid;
    public GameObject kitTemplate;
  }
}
