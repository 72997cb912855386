/*
 * Runs a grenade throw from a quick slot. A click or the G key, when loaded plus reserve ammo is
 * above zero, remembers the selected slot, selects the grenade and locks selection. The next
 * active-slot change waits 0.2 seconds, starts a cooldown timer and sends a HUD action press, with
 * the release on the next update. When action 6 arrives, from the HUD or the finished cooldown,
 * the handler unsubscribes, unlocks selection and reselects the remembered slot.
 */
using SolleTo;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using EvriNex.Content;
using EvriNex.Managers;
using EvriNex.Models;
using EvriNex.Player;
using UnityEngine;

namespace EvriNex {
	public class GrenadeUISlot : InventoryUISlot {
		private const int GRENADE_ACTION = 6;

		private GameEngineHudBroadcaster hudBroadcaster_;
		private SlotManager slotManager_;
		private InputManager inputManager_;
		private CombatInteraction combatInteraction_;
		private SlotData prevSlotData_;
		
		/// <summary>
		/// Blocks repeat clicks until OnActionChanged clears it, and gates the active-slot handler.
		/// </summary>
		private bool isClicked_;
		private UnityTimer _cooldownTimer;
		private ArtikulsEntries _artikulData;
		
		private void OnEnable() {
			SingletonManager.Get(out hudBroadcaster_);
			SingletonManager.Get(out slotManager_);
			SingletonManager.Get(out inputManager_);

			slotManager_.OnActiveSlotChanged += OnActiveSlotChanged;
			inputManager_.ButtonPressed += OnButtonPressed;
		}

		private void OnDisable() {
			slotManager_.OnActiveSlotChanged -= OnActiveSlotChanged;
			// This handler is only added during a throw; removing a handler that was never added
			// has no effect.
			hudBroadcaster_.OnActionChanged -= OnActionChanged;
			inputManager_.ButtonPressed -= OnButtonPressed;
		}
		
		public override void UpdateSlotView() {
			slotController.FillSlotView(slotID);

			var slotData = ObservedItem;
			if (_artikulData == null) {
				// Looked up once and cached; a failed lookup leaves null, so it is retried on the
				// next refresh.
				GameEngineContentMap.Artikuls.TryGetValue(slotData.artikul, out _artikulData);
			}

			string labelText = string.Empty;
			if (!slotData.IsEmpty) {
				// For example, ammo 1 and allAmmo 2 show 3.
				labelText = (slotData.ammo + slotData.allAmmo).ToString();
			}
			
			label.text = labelText;
		}

		protected override void ClickAction() {
			var total = ObservedItem.ammo + ObservedItem.allAmmo;
			if (!isClicked_ && total > 0) {
				isClicked_ = true;

				prevSlotData_ = slotManager_.SelectedSlot;
				
				slotController.SelectSlot(ObservedItem);
				slotController.SetLockSelectSlot(true);
			}
		}

		private void OnActiveSlotChanged() {
			if (isClicked_) {
				new UnityTimer(0.2f, true).Completeted += () => {
					if (combatInteraction_ == null) {
						SingletonManager.Get(out combatInteraction_);
					}
					_cooldownTimer = new UnityTimer(_artikulData.cooldown, true);
					// The finished cooldown feeds action 6 here, so the throw ends even if the HUD
					// never reports it.
					_cooldownTimer.Completeted += () => { OnActionChanged(GRENADE_ACTION); };
					
					hudBroadcaster_.OnActionChanged += OnActionChanged;
					hudBroadcaster_.SendActionButtonPressed(new BoolEventArguments(true));
                    UnityEvent.OnNextUpdate(() => hudBroadcaster_.SendActionButtonReleased(new BoolEventArguments(true)));
				}; 
			}
		}

		private void OnActionChanged(int playerAction) {
			if (playerAction != GRENADE_ACTION) {
				return;
			}

			hudBroadcaster_.OnActionChanged -= OnActionChanged;
			
			_cooldownTimer.Stop();
			_cooldownTimer = null;
			
			isClicked_ = false;
			slotController.SetLockSelectSlot(false);
			slotController.SelectSlot(prevSlotData_);
		}
		
		private void OnButtonPressed(object sender, InputEventArgs e) {
			if (e.keyCode == KeyCode.G) {
				ClickAction();
			}
		}
		
		protected override void DragAction(Vector2 delta) { }
	}
}
