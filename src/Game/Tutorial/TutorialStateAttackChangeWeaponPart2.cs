using Content;
using SolleTo.Infrastructure;
using EvriNex.Content;
using EvriNex.Gui;
using EvriNex.Managers;
using Game.Gui;

namespace Game.Tutorial
{
    public sealed class TutorialStateAttackChangeWeaponPart2 : TutorialStateStartGame
    {
        private PromptsManager _promptsManager;
        private EvriNex.Managers.SlotManager _slotManager;

        public TutorialStateAttackChangeWeaponPart2()
        {
            title = "ui.tutor.select_weapon_auto";
            label.itemId = TutorialObjectID.SelectAutomaticWeapon;
            label.anchor = TutorialAnchor.Right;

            SingletonManager.Get<PromptsManager>(out _promptsManager);
            SingletonManager.Get<EvriNex.Managers.SlotManager>(out _slotManager);
        }

        /// <summary>
        /// This step ends on the weapon-slot animation rather than on direct player input.
        /// </summary>
        public override void OnStart()
        {
            _battleHud.root.weaponSlots.OnAnimationComplete += OnAnimationComplete;
        }

        private void OnAnimationComplete(Gui.BattleWeaponSlots.State animationState)
        {
            // Other animation states are ignored, and the handler unsubscribes only on
            // Collapsing (the list closing on a choice), so it acts once.
            if (animationState != Gui.BattleWeaponSlots.State.Collapsing) return;

            _battleHud.root.weaponSlots.OnAnimationComplete -= OnAnimationComplete;

            EvriNex.Content.ArtikulsEntries artikul = null;
            EvriNex.Content.GameEngineContentMap.Artikuls.TryGetValue((int)_slotManager.SelectedSlot.artikul, out artikul);

            // If the selected slot holds no automatic weapon, a slot of type AUTOMATIC is selected,
            // so the step always ends with that slot chosen.
            if (artikul.artikul_slot_type != (int)ArtikulSlotType.AUTOMATIC)
            {
                GetSlotByType(_slotManager, ArtikulSlotType.AUTOMATIC, out artikul, out var slot);

                _slotManager.SelectSlot(slot, false);
            }

            StepComplete();
        }

        /// <summary>
        /// The prompt is marked done and the shown prompt refreshed before Complete, so it has
        /// advanced when Completed fires.
        /// </summary>
        private void StepComplete()
        {
            _promptsManager.CurrentPrompt.completed = true;
            _promptsManager.ShowActualPrompt();

            StatisticsManager.SendEvent("af_tutorial_9");

            Complete();
        }
    }
}
