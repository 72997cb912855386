/*
 * Loop scroll item that carries a title label, a texture icon and an event trigger.
 */
using UnityEngine;

public class CasinoWidgetItemHierarchy : LoopScrollItem
{
  public UILabel title;
  public UITexture icon;
  public UIEventTrigger trigger;
}
