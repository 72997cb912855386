/*
 * Base consumable button holding the slot's content entry and slot data; a click raises
 * OnSlotSelect with its slot type, and subclasses override OnSlotClick to add checks before
 * calling the base method.
 */
using UnityEngine;
using System;
using EvriNex.Content;
using EvriNex.Models;

namespace Game.Gui
{
	public class BattleConsumeSlot : MonoBehaviour
	{
		public ArtikulSlotType artikulSlotType;
        public ArtikulsEntries artikulData { get; set; }
		public SlotData slotData { get; set; }
		public UILabel value;

		public bool IsEmpty { get { return artikulData == null || slotData == null; } }

		public Action<ArtikulSlotType> OnSlotSelect = delegate {};

        public virtual void OnSlotClick()
		{
			OnSlotSelect(artikulSlotType);
		}
	}
}
