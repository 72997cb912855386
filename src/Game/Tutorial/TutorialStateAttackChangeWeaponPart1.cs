/*
 * Shows the tutorial range weapon and its marker shapes, then waits until a slot update reports an
 * automatic weapon. OnStart defers the setup by one update to OnEbanaRot. OnEbanaRot enables the
 * loot object and the shapes with typeId 6, then subscribes HandleAnySlotUpdated. That handler
 * completes the step, fills the slot's ammo, unsubscribes and hides the same shapes again. The
 * constructor marks the step invisible.
 */
using Content;
using SolleTo.Infrastructure;
using EvriNex.Content;
using EvriNex.ShapeEngine;
using Game.Gui;

namespace Game.Tutorial
{
    public sealed class TutorialStateAttackChangeWeaponPart1 : TutorialStateStartGame
    {
        private PromptsManager _promptsManager;

        public TutorialStateAttackChangeWeaponPart1()
        {
            SingletonManager.Get<PromptsManager>(out _promptsManager);

            invisible = true;
        }

        public override void OnStart()
        {
            // Spawning and subscribing happen on the next update rather than inside Start.
            SolleTo.Infrastructure.UnityEvent.OnNextUpdate(OnEbanaRot);
        }

        private void OnEbanaRot()
        {
            SpawnWeapon();

            EvriNex.Logic.SlotLogic.AnySlotUpdated += HandleAnySlotUpdated;
        }

        /// <summary>
        /// Runs on every slot update; only a slot whose artikul is an automatic weapon ends the step, and
        /// the handler then unsubscribes so it completes once.
        /// </summary>
        private void HandleAnySlotUpdated(EvriNex.Models.SlotData slot)
        {
            EvriNex.Content.ArtikulsEntries artikuls = null;
            // A slot whose artikul is missing from the content map, or is not automatic, is
            // ignored and the handler stays subscribed.
            if(EvriNex.Content.GameEngineContentMap.Artikuls.TryGetValue((int)slot.artikul, out artikuls) && artikuls.artikul_slot_type == (int)ArtikulSlotType.AUTOMATIC)
            {
                Complete();

                // Runs after Complete, so Completed listeners fire before the ammo is filled.
                EvriNex.Logic.SlotLogic.SetSlotFullAmmo(slot); //толоько для тутора

                EvriNex.Logic.SlotLogic.AnySlotUpdated -= HandleAnySlotUpdated;

                var shapeManager = SingletonManager.Get<ShapeManager>();
                // Hides the typeId 6 shapes that SpawnWeapon enabled, so they are visible only
                // while this step waits.
                foreach (var shape in shapeManager.Shapes)
                {
                    if (shape.typeId == 6) shape.Container.SetActive(false);
                }


                StatisticsManager.SendEvent("af_tutorial_13");
            }
        }

        private void SpawnWeapon()
        {
            //предварительно дизейблится

            if (TutorialManager.loots.TryGetValue(global::Content.ContentMap.GameConstants.TUTORIAL_WEAPON_RANGE, out var loot))
            {
                // Only when loot is registered under the weapon constant; otherwise only the
                // shapes are shown.
                loot.GameObject.SetActive(true);
            }

            var shapeManager = SingletonManager.Get<ShapeManager>();
            foreach (var shape in shapeManager.Shapes)
            {
                if (shape.typeId == 6) shape.Container.SetActive(true);
            }
        }
    }
}
