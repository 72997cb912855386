/*
 * Runs the tutorial step that asks the player to change weapon. On start it shows the melee weapon
 * selector and the change-weapon control. On the next update it gives two tutorial weapons with
 * full ammo and waits for the active slot to change. The first change ends the step: the current
 * prompt is marked completed and the next prompt is shown.
 */
using static Content.ContentMap;
using SolleTo.Infrastructure;
using EvriNex;
using EvriNex.Gui;
using EvriNex.Logic;
using EvriNex.Managers;
using EvriNex.Models;
using EvriNex.Player;
using Game.Gui;
using UnityEngine;

namespace Game.Tutorial
{
    public sealed class TutorialStateAttackChangeWeapon : TutorialStateStartGame
    {
        private readonly SlotManager _slotManager;
        private readonly CombatInteraction _combatInteraction;
        private readonly PromptsManager _promptsManager;

        public TutorialStateAttackChangeWeapon()
        {
            title = "ui.tutor.select_weapon";
            label.itemId = TutorialObjectID.ChangeWeapon;
            label.anchor = TutorialAnchor.Right;

            SingletonManager.Get(out _slotManager);
            SingletonManager.Get(out _combatInteraction);
            SingletonManager.Get(out _promptsManager);
        }

        public override void OnStart()
        {
            SetStateUI(new[] {TutorialObjectID.MeleeWeaponsSelector, TutorialObjectID.ChangeWeapon}, true);
            // Spawning the weapons and subscribing to slot changes are deferred by one update
            // instead of running inside this start call.
            UnityEvent.OnNextUpdate(OnEbanaRot);
        }

        private void OnEbanaRot()
        {
            SpawnWeapon();
            _slotManager.OnActiveSlotChanged += HandleActiveSlotChanged;
        }

        private void HandleActiveSlotChanged()
        {
            // Unsubscribing first means the step completes only once, even if the active slot
            // changes again later.
            _slotManager.OnActiveSlotChanged -= HandleActiveSlotChanged;
            _promptsManager.CurrentPrompt.completed = true;
            _promptsManager.ShowActualPrompt();
            Complete();
        }

        private void SpawnWeapon()
        {
            SlotData slot = null;
            var slotManager = SingletonManager.Get<SlotManager>();
            // Each weapon goes to the panel or the backpack, with an amount of one. The same slot
            // variable is reused, so the first weapon's ammo must be filled before the second add
            // overwrites it.
            slotManager.TryAddToPanelOrBackpack((ushort)GameConstants.TUTORIAL_WEAPON_2, 1, out slot, true, 0);
            SlotLogic.SetSlotFullAmmo(slot);
            slotManager.TryAddToPanelOrBackpack((ushort)GameConstants.TUTORIAL_WEAPON_1, 1, out slot, true, 0);
            SlotLogic.SetSlotFullAmmo(slot);
        }

        private void SwitchAutoFire(bool isActive)
        {
            _combatInteraction.useAutoFire = isActive;
            IPlayerControlsHud battleHud = null;
            if (GuiModuleHolder.TryGet<IPlayerControlsHud>(out battleHud))
            {
                ((BattleHudProject)battleHud).UpdateFireSlot();
            }
        }
    }
}
