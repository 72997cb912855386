/*
 * Warms the file cache for weapon assets by picking at most one artikul per slot type and
 * requesting its effects, model and animations from GetSetFileManager. Init fetches the file and
 * slot managers; OnDataLoaded then starts at once, or in the lobby waits for the first slot
 * synchronization and unsubscribes after it. The artikuls come either from the equipped slots or
 * from a list passed to the public StartPreload. Both paths fill the shared _preloadArtikuls map,
 * which PreloadResource reads for seven fixed slot types.
 */
using System.Collections.Generic;
using SolleTo.GameStates;
using SolleTo.Infrastructure.FileSystem;
using EvriNex.Content;
using EvriNex.Models;
using Content;


namespace EvriNex.Managers
{
    public sealed class ArtikulResourcePreloadController : Singleton
    {
        private GetSetFileManager _getSetFileManager = null;
        private SlotManager _slotManager = null;
        /// <summary>
        /// Keyed by artikul_slot_type; the first artikul seen for a type is kept and later ones are
        /// skipped.
        /// </summary>
        private Dictionary<int, ArtikulsEntries> _preloadArtikuls = new Dictionary<int, ArtikulsEntries>();

        public ArtikulResourcePreloadController()
        {
        }

        /// <summary>
        /// Must run before OnDataLoaded, which uses _slotManager in both branches.
        /// </summary>
        public override void Init()
        {
            SingletonManager.Get(out _getSetFileManager);
            SingletonManager.Get(out _slotManager);
        }

        public override void OnDataLoaded()
        {
            var gameState = SingletonManager.Get<GameState>();
            // In the lobby (the bunker), preloading waits until the player slots are synchronized.
            // Every other state preloads at once from the current slots.
            switch (gameState.type)
            {
                case GameStateType.Lobby:
                    _slotManager.OnPlayerSlotsSynchronized += HandleSyncPlayerSlots;
                    break;
                default:
                    StartPreload();
                    break;
            }
        }

        private void HandleSyncPlayerSlots()
        {
            // Unsubscribing first means the lobby preload runs only once per subscription.
            _slotManager.OnPlayerSlotsSynchronized -= HandleSyncPlayerSlots;
            StartPreload();
        }

        /// <summary>
        /// If artikuls is null, the map is not cleared, so the previous selection is preloaded
        /// again.
        /// </summary>
        public void StartPreload(List<ArtikulsEntries> artikuls)
        {
            GeneratePreloadArtikuls(artikuls);
            // Slot types with no selected artikul only log a warning and are skipped.
            PreloadResource(ArtikulSlotType.AUTOMATIC);
            PreloadResource(ArtikulSlotType.SNIPER);
            PreloadResource(ArtikulSlotType.MELEE);
            PreloadResource(ArtikulSlotType.ROCKET_LAUNCHER);
            PreloadResource(ArtikulSlotType.PISTOL);
            PreloadResource(ArtikulSlotType.SHOTGUN);
            PreloadResource(ArtikulSlotType.GRENADE);
        }

        private void StartPreload()
        {
            GeneratePreloadArtikuls();
            PreloadResource(ArtikulSlotType.AUTOMATIC);
            PreloadResource(ArtikulSlotType.SNIPER);
            PreloadResource(ArtikulSlotType.MELEE);
            PreloadResource(ArtikulSlotType.ROCKET_LAUNCHER);
            PreloadResource(ArtikulSlotType.PISTOL);
            PreloadResource(ArtikulSlotType.SHOTGUN);
            PreloadResource(ArtikulSlotType.GRENADE);
        }

        private void GeneratePreloadArtikuls()
        {
            // Reads the slot list under key 'p', skipping empty slots and artikul ids missing from
            // content.
            List<SlotData> playerSlots = _slotManager.slots['p'];
            _preloadArtikuls.Clear();
            for (int i = 0, count = playerSlots.Count; i < count; i++)
            {
                SlotData slot = playerSlots[i];
                if (slot.IsEmpty)
                {
                    continue;
                }

                ArtikulsEntries artikul;
                if (!GameEngineContentMap.Artikuls.TryGetValue((int) slot.artikul, out artikul))
                {
                    continue;
                }

                // If two slots hold artikuls of the same slot type, only the earlier slot's
                // artikul is preloaded.
                if (_preloadArtikuls.ContainsKey(artikul.artikul_slot_type))
                {
                    continue;
                }

                _preloadArtikuls.Add(artikul.artikul_slot_type, artikul);
            }
        }

        private void GeneratePreloadArtikuls(List<ArtikulsEntries> artikuls)
        {
            if (artikuls == null)
            {
                return;
            }

            _preloadArtikuls.Clear();
            for (int i = 0, count = artikuls.Count; i < count; i++)
            {
                ArtikulsEntries artikul = artikuls[i];
                if (artikul == null)
                {
                    continue;
                }

                if (_preloadArtikuls.ContainsKey(artikul.artikul_slot_type))
                {
                    continue;
                }

                _preloadArtikuls.Add(artikul.artikul_slot_type, artikul);
            }
        }

        private void PreloadResource(ArtikulSlotType slotType)
        {
            ArtikulsEntries artikul = null;
            // The enum is cast to int to match the map's keys, which come from artikul_slot_type.
            if (!_preloadArtikuls.TryGetValue((int) slotType, out artikul))
            {
                Log.Warning("[ArtikulResourcePreloadController::PreloadResource] Preload slot type:{0} error, in player panel this slot is empty", slotType);
                return;
            }

            Log.Info("[ArtikulResourcePreloadController::PreloadResource] Preload slot type:{0}, artikulId:{1}", slotType, artikul.id);

            ProjectilesEntries projectileData;
            // The explosion effect is requested only when the projectile row exists; each id below
            // is requested only when positive, so 0 means none.
            if (ContentMap.Projectiles.TryGetValue(artikul.projectile_id, out projectileData))
            {
                FileHolder fileHolder = null;
                _getSetFileManager.GetFx(out fileHolder, projectileData.explosion_fx_id);
            }

            if (artikul.projectile > 0)
            {
                FileHolder fileHolder = null;
                _getSetFileManager.GetFx(out fileHolder, artikul.projectile);
            }

            if (artikul.shot_fx_id > 0)
            {
                FileHolder fileHolder = null;
                _getSetFileManager.GetFx(out fileHolder, artikul.shot_fx_id);
            }

            var id = artikul.model_id;
            if (id > 0)
            {
                FileHolder fileHolder = null;
                _getSetFileManager.GetModel(out fileHolder, id);
            }

            // The third-person, item and first-person animations are requested separately, each
            // under the same positive-id rule.
            id = artikul.animation_third_person;
            if (id > 0)
            {
                FileHolder fileHolder = null;
                _getSetFileManager.GetAnimation(out fileHolder, id);
            }

            id = artikul.animation_item;
            if (id > 0)
            {
                FileHolder fileHolder = null;
                _getSetFileManager.GetAnimation(out fileHolder, id);
            }

            id = artikul.animation_first_person;
            if (id > 0)
            {
                FileHolder fileHolder = null;
                _getSetFileManager.GetAnimation(out fileHolder, id);
            }
        }
    }
}
