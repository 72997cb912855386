/*
 * Lists the kinds of loot events and defines the argument object that carries a loot item, its
 * position and the event kind to handlers.
 */
using System;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using EvriNex.Content;
using EvriNex.Models;
using EvriNex.Player;
using UnityEngine;
using Random = UnityEngine.Random;

namespace EvriNex.Managers
{
	public enum LootEventType
    {
        AddedOwn,
        Removed,
        ItemDiscovered,
        Spawned,
        FullRefresh,
        PickupStart,
        MoveLoot,
        TakeLoot
    }

    public class LootEventArgs : EventArgs
	{
	    public LootItem loot;
	    public Vector3 itemPosition;
	    public LootEventType type;

	    public LootEventArgs(LootEventType type)
		{
			this.type = type;
		}
	}
}
