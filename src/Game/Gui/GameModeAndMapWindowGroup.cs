/*
 * One weighted group of game modes and maps, with its catalog, toggle, active flag and optional
 * entry.
 */
using UnityEngine;
using EvriNex.Content;
using EvriNex.Windows;

namespace Game.Gui
{
  public class GameModeAndMapWindowGroup : IWeightable
  {
    public CatalogLoader<GameModeAndMapWindowItem> catalog;
    public int id;
    public string title;
    public UIToggle toggle;
    public bool active;
	public PvpModesEntries entrie;

    public GameModeAndMapWindowGroup(int id)
    {
      this.id = id;
      catalog = new CatalogLoader<GameModeAndMapWindowItem>(3);
    }

    public float Weight
    {
      get
      {
        // Without an entry the group weighs 1; otherwise the entry's rnd_weight is returned.
        return entrie != null ? entrie.rnd_weight : 1;
      }
    }
  }
}
