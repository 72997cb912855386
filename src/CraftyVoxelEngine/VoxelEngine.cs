using SolleTo.Infrastructure;
using SolleTo.Infrastructure.FileSystem;
using CraftyVoxelEngine.FX;
using UnityEngine;

namespace CraftyVoxelEngine
{
    /// <summary>
    /// The voxel world of a voxel game state: the grid (Manager), the voxel rules (Settings), the
    /// cell changes (voxelActions), digging and building (interaction) and the renderer's side.
    /// </summary>
    public class VoxelEngine : Singleton
    {
        public VoxelCore Manager { get; private set; }
        public VoxelSettings Settings { get; private set; }
        public VoxelViewManager ViewManager { get; private set; }
        public VoxelEvents voxelEvents { get; private set; }
        public VoxelActions voxelActions { get; private set; }
        public VoxelInteraction interaction { get; private set; }

        /// <summary>
        /// The region the player stood in at the last TestTriggerRegion.
        /// </summary>
        public VoxelRegion CurrentRegion { get; private set; }

        /// <summary>
        /// Registers the world and the managers its interaction fetches in Init.
        /// </summary>
        public static void CreateEngineManager()
        {
            SingletonManager.Add<VoxelEngine>(false);
            SingletonManager.TryAddPermanentSingleton<VoxelAccess>();
            SingletonManager.Add<RaycastManager>(false);
            SingletonManager.Add<VoxelControllerManager>(false);
            SingletonManager.Add<VoxelInteractionEffects>(false);
            SingletonManager.Add<VoxelDebug>(false);
        }

        public override void Init()
        {
            Manager = new VoxelCore();
            Settings = new VoxelSettings();
            ViewManager = new VoxelViewManager();
            voxelEvents = new VoxelEvents();
            voxelActions = new VoxelActions(Manager, voxelEvents);
            interaction = new VoxelInteraction
            {
                core = Manager,
                settings = Settings,
                voxelEvents = voxelEvents,
                voxelActions = voxelActions
            };
            CurrentRegion = VoxelRegion.Free;
        }

        public override void OnDataLoaded()
        {
            interaction.Init();
        }

        /// <summary>
        /// Queues the download of the island map at path (relative to the content host) and its
        /// loading into the grid; cache keeps the file for the next visit.
        /// </summary>
        public void LoadMap(string path, bool cache)
        {
            var filesManager = SingletonManager.Get<FilesManager>();
            var queueManager = SingletonManager.Get<QueueManager>();
            FileHolder map = filesManager.AddLoadTask(path, FileType.Text, queueManager.DefaultQueue, true, cache);
            queueManager.AddTask(() => LoadMapText(map.loadedText));
        }

        public void LoadMapText(string map)
        {
            voxelActions.Clear();
            Manager.Load(map);
        }

        /// <summary>
        /// The content file carries the voxel tables; the rules are read from them here, the
        /// textures are the renderer's.
        /// </summary>
        public void LoadGraphics(byte[] contentBytes)
        {
            Settings.Load();
        }

        public void TestTriggerRegion(Vector3 position)
        {
            CurrentRegion = Manager.GetRegion(new VoxelKey(position));
        }

        public override void Dispose()
        {
            Manager.Dispose();
            ViewManager.Dispose();
        }
    }
}
