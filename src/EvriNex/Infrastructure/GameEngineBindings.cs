/*
 * Connects the voxel engine, slot inventory, loot and message display into one game-side
 * singleton, and registers the engine's singletons at startup. Init fetches shared managers, hooks
 * voxel events, creates the MessageDisplay and subscribes to the Unity Update tick and game-state
 * transitions. OnDataLoaded hooks voxel events again and creates LootManager. Activate then adds
 * loot and slot-drop handlers, so it expects OnDataLoaded to have run first. Building a voxel
 * spends one item from the selected slot, destroying one can spawn its drop as loot, and Dispose
 * removes every subscription that the other methods add.
 */
using System;
using System.Linq;
using SolleTo.Content;
using SolleTo.GameStates;
using SolleTo.Infrastructure;
using SolleTo.Infrastructure.FileSystem;
using SolleTo.Utils;
using EvriNex.Actors;
using EvriNex.Content;
using EvriNex.FX;
using EvriNex.Gui;
using EvriNex.Logic;
using EvriNex.Managers;
using EvriNex.Models;
using EvriNex.Player;
using EvriNex.Server;
using EvriNex.ShapeEngine;
using EvriNex.Splashes;
using CraftyVoxelEngine;
using CraftyVoxelEngine.Content;
using CraftyVoxelEngine.FX;
using Extensions;
using UnityEngine;

namespace EvriNex.Infrastructure
{
    public class GameEngineBindings : Singleton
    {
        #region Debug
        /// <summary>
        /// Defaults to false; HandleVoxelDestroyed spawns drop loot only while this is set, and
        /// nothing in this class sets it.
        /// </summary>
        public bool manageLoot;
        /// <summary>
        /// Replaced by a fresh instance on every AddInteraction call and disposed in Dispose.
        /// </summary>
        public UseInstrumentNotificationManager useInstrumentNotificationManager;
        #endregion

        private PlayerCameraManager cameraManager_;

        /// <summary>
        /// Fetched with TryGet in Init, so it can stay null; HandleVoxelBuild dereferences it when
        /// the selected slot runs out.
        /// </summary>
        private InputObserver inputObserver_;

        private MessageDisplay messageDisplay_;

        /// <summary>
        /// Also fetched with TryGet, so it can be null; HandleVoxelBuild uses it only when the slot
        /// empties.
        /// </summary>
        private MyPlayerManager myPlayerManager_;

        private SlotManager slotManager_;

        /// <summary>
        /// Set only through TryGet in AssignInteractiveVoxelEvents, so it stays null if no
        /// VoxelEngine is registered; Activate and Dispose check for that.
        /// </summary>
        private VoxelEngine voxelEngine_;

        private UpdateManager updateManager_;

        /// <summary>
        /// Null until OnDataLoaded creates it; AddInteraction and both loot-spawning handlers
        /// dereference it.
        /// </summary>
        public LootManager LootManager
        {
            get;
            private set;
        }

        /// <summary>
        /// Holds the Update subscription; UnityUpdate removes it once the client is reported
        /// obsolete, and Dispose removes it otherwise.
        /// </summary>
        private UnityEvent unityEvent_;

        public event Action Activated;

        public event Action CriticalErrorConfirmed;

        /// <summary>
        /// Raised from HandleVoxelBuild, with the selected slot's artikul attached, only when that
        /// slot still held items.
        /// </summary>
        public event Action<VoxelEventArgs> VoxelBuild;

        public void Activate()
        {
            if (voxelEngine_ != null)
            {
                // Lowers the per-frame mesh render limit from the 8 set during data loading in
                // AssignInteractiveVoxelEvents to 1 once the game is active.
                voxelEngine_.ViewManager.RenderMeshInFrameLimit = 1f;
            }
            // Subscribes to LootManager, so LootManager must already exist here.
            AddInteraction();
            Activated.SafeInvoke();
        }

        /// <summary>
        /// preload all content if needed for level loading or gur state
        /// </summary>
        public void LoadAllGraphics()
        {
            // LoadVoxelGraphics uses voxelEngine_, which is assigned only by
            // AssignInteractiveVoxelEvents, so a VoxelEngine must have been found in Init or
            // OnDataLoaded first.
            LoadVoxelGraphics();
            LoadIconsAndFx();
            LoadAnimationsAndHand();
        }

        public void LoadAnimationsAndHand()
        {
            SingletonManager.Get<AnimatonsCacheHolder>().Load();
            PreloadHand();
        }

        public void LoadIconsAndFx()
        {
            VoxelInteractionEffects voxelInteractionEffects = SingletonManager.Get<VoxelInteractionEffects>();
            voxelInteractionEffects.Load();
            // The default hit sound is set from the sound settings after Load, so the value
            // written here is the one in effect.
            voxelInteractionEffects.defaultHitSound = GameEngineContentMap.SoundSettings.defaultHitSoundId;
        }

        public void LoadVoxelGraphics()
        {
            ContentManager contentManager = SingletonManager.Get<ContentManager>();
            // Hands the raw bytes already loaded by ContentManager to the engine.
            voxelEngine_.LoadGraphics(contentManager.contentFile.loadedBytes);
        }
        /// <summary>
        /// preload hand if needed
        /// </summary>
        public void PreloadHand()
        {
            ArtikulsEntries weaponEntry = GameEngineContentMap.EngineConstants.handArtikul;

            GetSetFileManager fileManager = SingletonManager.Get<GetSetFileManager>();
            FileHolder fileHolder;
            // The returned holder's permanent flag tells whether the hand was already preloaded.
            fileManager.GetModel(out fileHolder, weaponEntry.model_id);
            // Once the model is permanent, the hand counts as done, so later calls return here and
            // do nothing.
            if (fileHolder.permanent)
            {
                return;
            }
            fileHolder.permanent = true;
            // An animation id of 0 or below means the hand has no animation of that kind, so it is
            // skipped; each id above 0 is fetched and kept permanent.
            if (weaponEntry.animation_third_person > 0)
            {
                fileManager.GetAnimation(out fileHolder, weaponEntry.animation_third_person);
                fileHolder.permanent = true;
            }
            if (weaponEntry.animation_first_person > 0)
            {
                fileManager.GetAnimation(out fileHolder, weaponEntry.animation_first_person);
                fileHolder.permanent = true;
            }
            if (weaponEntry.animation_item > 0)
            {
                fileManager.GetAnimation(out fileHolder, weaponEntry.animation_item);
                fileHolder.permanent = true;
            }
        }

        public virtual void AddInteraction()
        {
            LootManager.LootStatusChanged += HandleLootStatusChanged;

            slotManager_.OnDropItemToLoot += DropItemToLoot;
            // The previous instance is not disposed here; only the one that exists at Dispose time
            // is disposed.
            useInstrumentNotificationManager = new UseInstrumentNotificationManager();
        }

        #region Singletones

        internal static void AddContentSingletons()
        {
            SingletonManager.TryAddPermanentSingleton<ContentManager>();
            SingletonManager.TryAddPermanentSingleton<UpdateManager>();
            SingletonManager.TryAddPermanentSingleton<ContentManagerLinker>();
        }

        internal static void AddCraftSingletons()
        {
            SingletonManager.TryAddPermanentSingleton<SlotManager>();
            SingletonManager.TryAddPermanentSingleton<TimeManager>();
            SingletonManager.TryAddPermanentSingleton<PlayerSkinsManager>();
        }

        internal static void AddPlayerSingletons()
        {
        }

        #endregion

        public override void Dispose()
        {
            CriticalErrorConfirmed = null;
            Activated = null;
            VoxelBuild = null;
            slotManager_.OnDropItemToLoot -= DropItemToLoot;
            if (voxelEngine_ != null)
            {
				voxelEngine_.interaction.VoxelBuilt -= HandleVoxelBuild;
				voxelEngine_.interaction.VoxelDestroyed -= HandleVoxelDestroyed;
            }
            if (LootManager != null)
            {
                LootManager.LootStatusChanged -= HandleLootStatusChanged;
                LootManager.Dispose();
            }
            if (messageDisplay_ != null)
            {
                messageDisplay_.Dispose();
            }
            if (useInstrumentNotificationManager != null)
            {
                useInstrumentNotificationManager.Dispose();
            }
            GameStateSwitcher.TransitionStarted -= HandleGameStateLoadingStarted;
            if (unityEvent_ != null)
            {
                unityEvent_.Unsubscribe(UnityEventType.Update, UnityUpdate);
            }
        }

        public override void Init()
        {
            // The input observer and player manager are optional (TryGet), while camera, slot and
            // update managers are fetched with Get.
            SingletonManager.TryGet(out inputObserver_);
            SingletonManager.TryGet(out myPlayerManager_);
            SingletonManager.Get(out cameraManager_);
            SingletonManager.Get(out slotManager_);
            SingletonManager.Get(out updateManager_);

            // First attempt to hook voxel events; OnDataLoaded repeats it in case the engine or
            // its interaction appears later.
            AssignInteractiveVoxelEvents();
            messageDisplay_ = new MessageDisplay();
            messageDisplay_.CriticalErrorConfirmed += HandleCriticalErrorConfirmed;

            SingletonManager.Get(out unityEvent_);
            // UnityUpdate polls every frame until the update manager reports the client obsolete.
            unityEvent_.Subscribe(UnityEventType.Update, UnityUpdate);

            // A static event holds a reference to this instance, so Dispose must remove this
            // handler.
            GameStateSwitcher.TransitionStarted += HandleGameStateLoadingStarted;
        }

        /// <summary>
        /// The new state number is ignored; any transition switches the HUD to state 0 if a
        /// HudStateSwitcher is registered.
        /// </summary>
        private void HandleGameStateLoadingStarted(int gameState)
        {
            HudStateSwitcher hudStateSwitcher;
            if (SingletonManager.TryGet(out hudStateSwitcher))
            {
                hudStateSwitcher.Switch(0L);
            }
        }

        private void UnityUpdate()
        {
            if (updateManager_.Obsolete)
            {
                // Unsubscribes before showing the message so the update message is shown only
                // once.
                unityEvent_.Unsubscribe(UnityEventType.Update, UnityUpdate);
                updateManager_.ShowUpdateMessage();
            }
        }

        private void HandleCriticalErrorConfirmed()
        {
            CriticalErrorConfirmed.SafeInvoke();
        }

        /// <summary>
        /// Returns the artikul only if it exists and its type_id is 4; otherwise returns the hand,
        /// so callers never get null. For example, a missing id, or an id whose type_id is 2, both
        /// yield handArtikul.
        /// </summary>
        public static ArtikulsEntries GetWeapon(int artikulId)
        {
            ArtikulsEntries weaponEntry;
            if (GameEngineContentMap.Artikuls.TryGetValue(artikulId, out weaponEntry) && weaponEntry.type_id == 4)
            {
                return weaponEntry;
            }
            var constants = GameEngineContentMap.EngineConstants;
            return constants.handArtikul;
        }

        /// <summary>
        /// Same lookup as GetWeapon but accepts any type; only a missing id falls back to the hand
        /// artikul.
        /// </summary>
        public static ArtikulsEntries GetArticul(int artikulId)
        {
            ArtikulsEntries weaponEntry;
            if (GameEngineContentMap.Artikuls.TryGetValue(artikulId, out weaponEntry))
            {
                return weaponEntry;
            }
            var constants = GameEngineContentMap.EngineConstants;
            return constants.handArtikul;
        }

        public override void OnDataLoaded()
        {
            AssignInteractiveVoxelEvents();
            // Each call replaces LootManager without disposing the previous one.
            LootManager = new LootManager(false);
        }

        /// <summary>
        /// Removing the handlers before adding them keeps exactly one subscription, even though
        /// both Init and OnDataLoaded call this.
        /// </summary>
        public void AssignInteractiveVoxelEvents()
        {
            if (SingletonManager.TryGet(out voxelEngine_) && voxelEngine_.interaction != null)
            {
                voxelEngine_.interaction.VoxelBuilt -= HandleVoxelBuild;
                voxelEngine_.interaction.VoxelDestroyed -= HandleVoxelDestroyed;
                voxelEngine_.interaction.VoxelBuilt += HandleVoxelBuild;
                voxelEngine_.interaction.VoxelDestroyed += HandleVoxelDestroyed;
                voxelEngine_.ViewManager.RenderMeshInFrameLimit = 8f;
            }
        }

        /// <summary>
        /// Scans every voxel entry for the one whose id matches the destroyed voxel's previous
        /// value, then stops at that first match whether or not a drop was found.
        /// </summary>
        private void HandleVoxelDestroyed(VoxelEventArgs args)
        {
            if (manageLoot)
            {
                foreach (var entry in VoxelContentMap.Voxels.Values)
                {
                    if (args.PreviousValue == entry.id)
                    {
                        ArtikulsEntries artikulsEntries;
                        if (GameEngineContentMap.Artikuls.TryGetValue(entry.drop_artikul_id, out artikulsEntries))
                        {
                            // Spawns at the voxel's centre by adding 0.5 on each axis, so key
                            // (3,0,7) gives (3.5,0.5,7.5); the artikul id is narrowed to ushort.
                            LootManager.SpawnLoot((ushort) artikulsEntries.id, args.GlobalKey.ToVector() + Vector3.one
                                                                               * 0.5f,
                                string.Empty,
                                args.GlobalKey);
                        }
                        break;
                    }
                }
            }
        }

        private void DropItemToLoot(object sender, DropItemToLootArgs e)
        {
            Transform cameraTransform = cameraManager_.Transform;
            // Items dropped by the player appear 3 units in front of the camera; any other drop
            // uses the position carried by the event.
            Vector3 position = e.IsDropFromPlayer ? cameraTransform.position + cameraTransform.forward * 3f : e.Position;
            LootManager.SpawnLoot(e.ArticulId, position, e.FromRef, null, e.Count,
                e.IsDropFromCraft, false, e.Wear, e.IsTemp);
        }

        internal static void AddInteractionSingletons()
        {
            SingletonManager.Add<InstrumentInteraction>(false);
            SingletonManager.Add<GameEngineDebug>(false);
            SingletonManager.Add<ShapeManager>(false);
            SingletonManager.Add<InputObserver>(false);
        }

        /// <summary>
        /// Empty handler; it is only attached in AddInteraction and detached in Dispose.
        /// </summary>
        private void HandleLootStatusChanged(object sender, LootEventArgs e)
        {
        }

        private void HandleVoxelBuild(VoxelEventArgs args)
        {
            SlotData slotData = slotManager_.SelectedSlot;
            // The build event is forwarded only while the slot still has items, and it carries the
            // slot's artikul in place of the engine's own value.
            if (slotData.count > 0)
            {
                VoxelEventArgs newArgs = new VoxelEventArgs(args.GlobalKey, args.CurrentValue,
                    args.PreviousValue, args.Rotation, slotData.artikul);
                VoxelBuild.SafeInvoke(newArgs);
            }

            // Spends one item, clamped at 0. With count 1 the event fires and count becomes 0;
            // with count 0 no event fires and count stays 0.
            slotData.count = Mathf.Max(0, slotData.count  - 1);
            // An emptied slot resets the selected artikul and the build voxel id, updates the
            // panel before clearing, then clears the slot; the final panel update runs in every
            // case.
            if (slotData.count <= 0)
            {
                myPlayerManager_.model.SelectedArtikul = 0;
                inputObserver_.VoxelInteraction.buildVoxelId = 0;
                slotManager_.UpdatePlayerPanelSlotBeforeClear(slotData);
                SlotLogic.ClearSlot(slotData);
            }
            slotManager_.UpdatePlayerPanelSlot(slotData);
        }

        public static void AddEngineSingletons(string contentUrl)
        {
            SingletonManager.TryAddPermanentSingleton<GuiModuleHolder>();
            SingletonManager.TryAddPermanentSingleton<MyPlayerManager>();
            SingletonManager.TryAddPermanentSingleton<NguiManager>();
            SingletonManager.TryAddPermanentSingleton<ScreenResolutionManager>();
            SingletonManager.TryAddPermanentSingleton<FontAtlasManager>();
            SingletonManager.TryAddPermanentSingleton<HudStateSwitcher>();
            SingletonManager.TryAddPermanentSingleton<WindowsManager>();
            SingletonManager.TryAddPermanentSingleton<PermanentFilesManager>();
            SingletonManager.TryAddPermanentSingleton<AnimatonsCacheHolder>();

            // Adds SplashScreenLogic only if nothing is registered under that type yet.
            if (!SingletonManager.Contains<SplashScreenLogic>())
            {
                SingletonManager.TryAddPermanentSingleton<SplashScreenLogic>();
            }

            SingletonManager.TryAddPermanentSingleton<SplashScreenManager>();
            SingletonManager.TryAddPermanentSingleton<DialogWindowManager>();

            SingletonManager.TryAddPermanentSingleton<PrivacyManager>();
            SingletonManager.TryAddPermanentSingleton<LoadingNewsManager>();
            SingletonManager.AddAlias<PlayerCameraManager, CameraManager>(true);
            // The editor build uses UnityEventDebug as the UnityEvent that Init subscribes to,
            // while other builds use UnityEventRuntimeConductor.
            if (CompileConstants.EDITOR)
            {
                SingletonManager.AddAlias<UnityEventDebug, UnityEvent>(false);
            }
            else
            {
                SingletonManager.AddAlias<UnityEventRuntimeConductor, UnityEvent>(false);
            }
            SingletonManager.Add<UnityScreenSizeTracker>(false);
            SingletonManager.Add<MessageBroadcaster>(false);
            SingletonManager.Add<PermanentUnityObjects>(false);
            SingletonManager.Add<QueueManager>(false);
            SingletonManager.AddAlias<InputManagerNGUI, InputManager>(false);
            // The content URL passed in becomes the FilesManager's default hosting.
            SingletonManager.Add<FilesManager>(false).defaultHosting = contentUrl;
            SingletonManager.AddAlias<PrefabsManagerNGUI, PrefabsManager>(false);
            SingletonManager.Add<HttpService>(false);
            SingletonManager.Add<CursorManager>(false);
            SingletonManager.Add<DebugButtonsManager>(false);
            if (CompileConstants.EDITOR)
            {
                SingletonManager.Add<SideMenuManager>(false);
            }
            SingletonManager.Add<ControlModeManager>(false);
            // Registers this class, so Init later finds the managers registered above.
            SingletonManager.Add<GameEngineBindings>(false);
            SingletonManager.Add<GameEngineDataBroadcaster>(false);
            SingletonManager.Add<VoxelEngineDataBroadcaster>(false);
            SingletonManager.Add<GameEngineHudBroadcaster>(false);
            SingletonManager.AddAlias<GetSetFileManager, NguiFileManager>(false);
            SingletonManager.Add<PoolsManager>(false);
            SingletonManager.Add<FXEngine>(false);
            SingletonManager.Add<EffectsManager>(false);
            Application.targetFrameRate = 60;
            QualitySettings.vSyncCount = 1;
            // Caps frames at 60, syncs to every vertical blank, and loads textures at full
            // resolution.
            QualitySettings.masterTextureLimit = 0;
        }
    }
}
