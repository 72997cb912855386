/*
 * One battle action button. Its press and release handlers forward through delegates tagged with
 * the slot's action type. The icon sprite and the active indicator can be changed, and each change
 * is skipped when that reference is unassigned.
 */
using UnityEngine;

namespace Game.Gui {
    public class BattleActionSlot : MonoBehaviour {
        public BattleActionSlots.ActionType actionSlotType;
        public UISprite icon;

        public GameObject buttonActiveIndicator;

        /// <summary>
        /// Both delegates start as empty lambdas, so the handlers above can invoke them before
        /// anything subscribes.
        /// </summary>
        public System.Action<BattleActionSlots.ActionType> OnSlotPress = (BattleActionSlots.ActionType type) => { };
        public System.Action<BattleActionSlots.ActionType> OnSlotRelease = (BattleActionSlots.ActionType type) => { };

        public void OnSlotPressed() {
            OnSlotPress(actionSlotType);
        }

        public void OnSlotReleased() {
            OnSlotRelease(actionSlotType);
        }

        public void SetSprite(string name) {
            if (icon == null) {
                return;
            }
            this.icon.spriteName = name;
        }

        public void SetContinuosVFX(bool isActive) {
            if(buttonActiveIndicator != null) {
                buttonActiveIndicator.SetActive(isActive);
            }
        }

    }
}
