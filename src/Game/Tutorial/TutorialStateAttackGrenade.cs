/*
 * Teaches grenade use against a spawned enemy. The constructor hides the finish-level task shapes.
 * OnStart adds grenades to the player's slots, spawns the mob, turns auto fire off, then runs the
 * base start. Each hit by the player's projectiles lowers the mob's health by the grenade damage.
 * When the mob dies, the health handler completes the current prompt, stops listening for hits,
 * removes the actor and restores auto fire. The step itself completes in Update once the player
 * model's uiAction is 1, separately from the mob's death.
 */
using Content;
using SolleTo.Infrastructure;
using EvriNex;
using EvriNex.Content;
using EvriNex.Gui;
using EvriNex.Managers;
using EvriNex.Models;
using EvriNex.Player;
using EvriNex.ShapeEngine;
using CraftyNetworkEngine;
using Game.Gui;

namespace Game.Tutorial
{
    public sealed class TutorialStateAttackGrenade : TutorialStatePlayerControl
    {
        private EvriNex.Managers.SlotManager _slotManager;
        private CombatInteraction _combatInteraction;
        private PromptsManager _promptsManager;

        private ArtikulsEntries _grenadeData;


        private PlayerStatsModel _mobModel;

        private ShapeInstance completeShape_;

        public TutorialStateAttackGrenade()
        {
            title = "ui.tutor.select_greande";
            label.itemId = TutorialObjectID.Grenade;
            label.anchor = TutorialAnchor.Center;

            // Moves the centred label 150 units left along x.
            label.shift = new UnityEngine.Vector3(-150, 0, 0);

            // The arrow is anchored right with no item id set.
            arrow = new TutorialHighlight();
            arrow.anchor = TutorialAnchor.Right;

            SingletonManager.Get<EvriNex.Managers.SlotManager>(out _slotManager);
            SingletonManager.Get<CombatInteraction>(out _combatInteraction);
            SingletonManager.Get<PromptsManager>(out _promptsManager);

            var shapeManager = SingletonManager.Get<ShapeManager>();
            // Every matching shape is hidden, but completeShape_ keeps only the last match and
            // stays null if none match.
            foreach (var shape in shapeManager.Shapes)
            {
                if (shape.typeId == global::Content.ContentMap.GameConstants.FINISH_LEVEL_TASK)
                {
                    completeShape_ = shape;
                    completeShape_.Container.SetActive(false);
                }
            }
        }

        public override void OnStart()
        {
            GrenadeWeapon();

            SpawnMob();

            SwitchAutoFire(false);

            base.OnStart();
        }

        protected override void Update()
        {
            if (myPlayerManager.model.uiAction == 1)
            {
                SetStateUI(TutorialObjectID.Attack, false);

                Complete();
            }
        }
        private void GrenadeWeapon()
        {
            // Unlike the TryGetValue lookups elsewhere, this indexes directly, so the grenade
            // entry must exist in the content map.
            _grenadeData = GameEngineContentMap.Artikuls[global::Content.ContentMap.GameConstants.TUTORIAL_GRENADE];

            var slotManager = SingletonManager.Get<EvriNex.Managers.SlotManager>();

            // Adds 10000 grenades to the panel or backpack; the out result is discarded.
            slotManager.TryAddToPanelOrBackpack((ushort)_grenadeData.id, 10000, out _, true);
        }

        private void SpawnMob()
        {
            // persId "2" is also the key used to remove this actor when it dies.
            _mobModel = new PlayerStatsModel();
            _mobModel.persId = "2";
            _mobModel.BodyType = BodyType.Mob;
            _mobModel.MobId = global::Content.ContentMap.GameConstants.TUTORIAL_ENEMY_MOB;

            // Health comes from the mob's content entry when found, else from the fallback
            // constant; the skin is the same in both branches.
            if (GameEngineContentMap.Mobs.TryGetValue(_mobModel.MobId, out var mobData))
            {
                _mobModel.SkinId = global::Content.ContentMap.GameConstants.TUTORIAL_ENEMY_SKIN;
                _mobModel.HealthMax = mobData.hp;
                _mobModel.HealthCurrent = mobData.hp;
            }
            else
            {
                _mobModel.SkinId = global::Content.ContentMap.GameConstants.TUTORIAL_ENEMY_SKIN;
                _mobModel.HealthMax = global::Content.ContentMap.GameConstants.TUTORIAL_ENEMY_HEALTH;
                _mobModel.HealthCurrent = _mobModel.HealthMax;
            }

            _mobModel.nickname = Localisations.Get("ui.tutor.enemy");
            _mobModel.HealthChanged += HandleHealthUpdated;
            // Kept hidden while the actor is added and placed, and shown again only after
            // SetPosition.
            _mobModel.visibility.ByGameLogic = false;

            var mobEntity = new PlaymateEntity(_mobModel);
            mobEntity.Controller.PrebakeCorpse = true;
            SingletonManager.Get<ActorsHolder>().AddActor(mobEntity);

            _combatInteraction.MyPlayerProjectileHit += HandleMyPlayerProjectileHit;

            // The position is parsed from a constant string split on ';'.
            var place = Vector3Utils.SafeParse(global::Content.ContentMap.GameConstants.TUTORIAL_ENEMY2_PLACE, ';');

            // Rotated 180 degrees around the Y axis.
            _mobModel.SetPosition(place, new UnityEngine.Vector3(0, 180, 0));

            _mobModel.visibility.ByGameLogic = true;
        }

        private void HandleHealthUpdated(int prev, int current, string persId, bool isHeadshot)
        {
            // Health changes while the mob is alive do nothing here.
            if (_mobModel.IsDead)
            {
                _promptsManager.CurrentPrompt.completed = true;
                _promptsManager.ShowActualPrompt();

                _combatInteraction.MyPlayerProjectileHit -= HandleMyPlayerProjectileHit;
                SingletonManager.Get<ActorsHolder>().RemoveActor(_mobModel.persId);

                StatisticsManager.SendEvent("af_tutorial_11");

                SwitchAutoFire(true);
            }
        }

        private void HandleMyPlayerProjectileHit(CraftyNetworkEngine.ProjectileHitCommandArgs args)
        {
            float distance = UnityEngine.Vector3.Distance(args.point, _mobModel.Position);

            // Damage is flat per hit, whatever the hit point; for example, 100 health with 40
            // damage needs three hits, since two leave 20.
            _mobModel.HealthCurrent = _mobModel.HealthCurrent - _grenadeData.damage;
        }

        private void SwitchAutoFire(bool isActive)
        {
            // The fire slot on the HUD is refreshed only when a controls HUD module is registered.
            _combatInteraction.useAutoFire = isActive;

            IPlayerControlsHud mainControlsHud;
            if (GuiModuleHolder.TryGet(out mainControlsHud))
            {
                ((BattleHudProject)mainControlsHud).UpdateFireSlot();
            }

            // The slot-change handler is subscribed only while auto fire is off and removed when
            // it is turned back on.
            if (isActive == false)
            {
                SetStateUI(TutorialObjectID.Attack, false);
                _slotManager.OnActiveSlotChanged += HandleActiveSlotChanged;
            }
            else
            {
                _slotManager.OnActiveSlotChanged -= HandleActiveSlotChanged;
            }
        }

        /// <summary>
        /// Keeps the Attack UI state off whenever the active slot changes, so switching weapons
        /// does not restore it.
        /// </summary>
        private void HandleActiveSlotChanged()
        {
            SetStateUI(TutorialObjectID.Attack, false);
            SetStateUI(TutorialObjectID.Attack, false);
        }
    }
}
