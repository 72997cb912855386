/*
 * Abstract base for craft tutorial steps. Its constructor fetches the prompts and slot managers
 * once, and it offers a check for whether an item sits in a slot that has a view.
 */
using Content;
using UnityEngine;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using EvriNex.Content;
using EvriNex.Managers;
using EvriNex.Player;
using EvriNex.Models;
using EvriNex;
using System.Collections.Generic;
using EvriNex.Gui;
using CraftyVoxelEngine;
using SolleTo;
using EvriNex.Infrastructure;

namespace Game.Tutorial
{
	public abstract class TutorialStateCraft : TutorialState
	{
		protected PromptsManager promptsManager;
		protected SlotManager slotManager;
		
		public TutorialStateCraft ()
		{
			SingletonManager.Get(out promptsManager);
			SingletonManager.Get(out slotManager);
		}
		
		/// <summary>
		/// Returns true at the first slot that holds the item and has a view, and can point the
		/// label at that view's border. Slots holding the item with no view are skipped, and false
		/// means none was found.
		/// </summary>
		protected bool CheckArticul (ushort articul, bool assignView = false)
		{
			foreach (List<SlotData> list in slotManager.slots.Values)
			{
				foreach (SlotData slot in list)
				{
					if (slot.artikul == articul)
					{
						if (slot.slotView != null)
						{
							if (assignView)
							{
								label.tutorialObject = new TutorialGameObject(slot.slotView.border.gameObject);
							}
							
							return true;
						}
					}
				}
			}
			
			return false;
		}
	}
}
