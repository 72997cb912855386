/*
 * Forwards each block the player builds to the server. Once data is loaded it looks up its
 * collaborators and subscribes to VoxelBuild. Each event sends SendCreateVoxel with the key, the
 * artikul, the selected slot name and the rotation, and Dispose unsubscribes.
 */
using CraftyNetworkEngine;
using EvriNex.Infrastructure;
using EvriNex.Managers;
using SolleTo.Infrastructure;

namespace CraftyVoxelEngine
{
    /// <summary>
    /// Tells the server about the blocks the player builds; its answer (OnVoxelCreated) lifts the
    /// interaction's one-build lock.
    /// </summary>
    public class VoxelEngineDataBroadcaster : Singleton
    {
        private GameEngineBindings gameEngineBindings_;
        private SlotManager slotManager_;
        private IEnviromentOnline enviromentOnline_;

        public override void OnDataLoaded()
        {
            // A failed lookup leaves its field null, and HandleVoxelBuild then drops every event.
            SingletonManager.TryGet(out slotManager_);
            SingletonManager.TryGet(out enviromentOnline_);
            if (SingletonManager.TryGet(out gameEngineBindings_))
                gameEngineBindings_.VoxelBuild += HandleVoxelBuild;
        }

        private void HandleVoxelBuild(VoxelEventArgs args)
        {
            if (enviromentOnline_ == null || slotManager_ == null) return;
            // The cast keeps only the low 16 bits, so artikul 70000 is sent as 4464.
            enviromentOnline_.SendCreateVoxel(args.GlobalKey, (ushort)args.Artikul, slotManager_.SelectedSlot.name, args.Rotation);
        }

        public override void Dispose()
        {
            // This unsubscribes only when the lookup, and so the subscription, succeeded.
            if (gameEngineBindings_ != null)
                gameEngineBindings_.VoxelBuild -= HandleVoxelBuild;
        }
    }
}
