/*
 * Tutorial step that waits for the player to select an inventory slot holding a given item.
 * OnStart checks that the item is in a slot with a view, points the label at it and then polls the
 * selected slot every frame. If no such slot exists, it logs an error and reports failure instead.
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
using EvriNex.Gui;
using CraftyVoxelEngine;
using SolleTo;
using EvriNex.Infrastructure;
using SolleTo.Infrastructure;

namespace Game.Tutorial {
	public class TutorialStateSelectSlot : TutorialStateCraft
	{
		private int articulId_;
		private SolleTo.Infrastructure.UnityEvent unityEvent_;
		
		public TutorialStateSelectSlot (int articulId)
		{
			articulId_ = articulId;
		}
		
		public override void OnStart()
		{
			if (CheckArticul((ushort)articulId_, true))
			{
				SingletonManager.Get(out unityEvent_);
				unityEvent_.Subscribe(UnityEventType.Update, Update);
			}
			else
			{
				Log.Error("Unable To Find slot with {0}", articulId_);
				ReportFail(true);
			}
		}
		
		private void Update () {
			// Completes when the selected slot's item matches, checked each frame until OnComplete
			// unsubscribes.
			if (InventoryUISlot.selectedSlot != null)
			{
				if (InventoryUISlot.selectedSlot.ObservedItem != null)
				{
					if (InventoryUISlot.selectedSlot.ObservedItem.artikul == articulId_)
					{
						Complete();
					}
				}
			}	
		}
		
		public override void OnComplete () {
			unityEvent_.Unsubscribe(UnityEventType.Update, Update);
		}
	}
}
