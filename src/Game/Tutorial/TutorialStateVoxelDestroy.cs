/*
 * Melee attack step. OnStart turns the Attack UI state on, hides the shapes with typeId 3, sends a
 * statistics event and then runs the base start. Update completes the step when the player model's
 * action is 1 or 2, and sends a second event.
 */
using Content;
using EvriNex;
using EvriNex.Content;
using EvriNex.Managers;
using EvriNex.ShapeEngine;
using CraftyNetworkEngine;
using Game.Gui;

namespace Game.Tutorial
{
    public sealed class TutorialStateVoxelDestroy : TutorialStatePlayerControl
    {
        private PromptsManager _promptsManager;

        public TutorialStateVoxelDestroy()
        {
            title = "ui.tutor.attack_melee";
            label.itemId = TutorialObjectID.Attack;
            label.anchor = TutorialAnchor.Right;
        }

        public override void OnStart()
        {
            //switch action icon
            SetStateUI(TutorialObjectID.Attack, true);

            // Runs before base.OnStart, so the typeId 3 shapes are already hidden when player
            // control begins.
            HideMovingPlace();

            StatisticsManager.SendEvent("af_tutorial_5");

            base.OnStart();
        }

        protected override void Update()
        {
            // Either action value, 1 or 2, counts as the attack.
            if (myPlayerManager.model.action == 1 || myPlayerManager.model.action == 2)
            {
                Complete();

                StatisticsManager.SendEvent("af_tutorial_6");
            }
        }

        private void HideMovingPlace()
        {
            var shapeManager = SingletonManager.Get<ShapeManager>();
            foreach (var shape in shapeManager.Shapes)
            {
                if (shape.typeId == 3) shape.Container.SetActive(false);
            }
        }
    }
}
