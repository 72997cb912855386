using SolleTo.Infrastructure;
using UnityEngine;

namespace CraftyVoxelEngine.FX
{
    /// <summary>
    /// Hit effects, hit sounds and the build cursor of voxel interaction. Effects are the
    /// renderer's side and show nothing; the cursor follows the cell a block would be built in.
    /// </summary>
    public class VoxelInteractionEffects : Singleton
    {
        public static bool debugEnabled;

        public int defaultHitSound;

        public VoxelCursor voxelCursor { get; private set; }

        private VoxelInteraction interaction_;
        private UnityEvent unityEvent_;

        public override void Init()
        {
            voxelCursor = new VoxelCursor();
            SingletonManager.Get(out unityEvent_);
            unityEvent_.Subscribe(UnityEventType.Update, UpdateCursor);
        }

        /// <summary>
        /// The particle and sound assets are the renderer's; there is nothing to load.
        /// </summary>
        public void Load()
        {
        }

        public void SetVoxelInteraction(VoxelInteraction interaction)
        {
            interaction_ = interaction;
        }

        /// <summary>
        /// Crumbs and sound of a hit on a block of value at point; drawn by the renderer.
        /// </summary>
        public void MakeEffects(Vector3 point, ushort value, bool hitting, bool sound)
        {
        }

        private void UpdateCursor()
        {
            if (interaction_ == null) return;
            voxelCursor.isActive = interaction_.buildVoxelId != 0 && interaction_.CanSetVoxelHere();
            if (voxelCursor.isActive)
                voxelCursor.position = interaction_.rayHit.Free.ToVector() + Vector3.one * 0.5f;
        }

        public override void Dispose()
        {
            unityEvent_.Unsubscribe(UnityEventType.Update, UpdateCursor);
        }
    }

    /// <summary>
    /// The frame around the cell where the next block would go.
    /// </summary>
    public class VoxelCursor
    {
        public bool isActive;
        public Vector3 position;
    }
}
