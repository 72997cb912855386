/*
 * A slot that ignores clicks and drops and can be dragged only while IsMovable is set, raising
 * DragStarted on every such drag event.
 */
using System;
using UnityEngine;

namespace EvriNex {
	public class CraftResultUISlot : CraftUISlot {
		public event Action DragStarted;
		
		private bool isMovable_;

		public bool IsMovable { 
			get  { 
				return isMovable_;
			}
			set  { 
				if (isMovable_ != value) {
					// The selection sprite shows while the slot is not movable.
					selectionSprite.SetActive(!value);
					isMovable_ = value;
				}
			}
		}

		protected override void ClickAction() { }

		protected override void DragAction(Vector2 delta) {
			if (isMovable_) {
				base.DragAction(delta);
				if (DragStarted != null) {
					DragStarted();
				}
			}
		}

		protected override void DropAction(GameObject go) {
			//do nothing
		}
	}
}
