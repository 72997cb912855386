using System;
using UnityEngine;

namespace CraftyVoxelEngine
{
    /// <summary>
    /// The renderer's side of the world: chunk mesh objects. No meshes are built here; the objects
    /// only stand where the callers look for them.
    /// </summary>
    public class VoxelViewManager : IDisposable
    {
        /// <summary>
        /// How many chunk meshes the renderer may build per frame.
        /// </summary>
        public float RenderMeshInFrameLimit = 1f;

        /// <summary>
        /// The material of solid blocks; it comes with the renderer's atlases.
        /// </summary>
        public Material solidMaterial;

        private GameObject root_;

        public ChunkViewHierarchy CreateMeshObject(VoxelKey chunkKey, int index)
        {
            if (root_ == null) root_ = new GameObject("VoxelChunks");
            var view = new GameObject("Chunk " + chunkKey + " " + index).AddComponent<ChunkViewHierarchy>();
            view.transform.SetParent(root_.transform, false);
            view.transform.position = chunkKey.ToVector();
            return view;
        }

        public void Dispose()
        {
            if (root_ != null) UnityEngine.Object.Destroy(root_);
            root_ = null;
        }
    }

    /// <summary>
    /// One chunk mesh object of the renderer.
    /// </summary>
    public class ChunkViewHierarchy : MonoBehaviour
    {
    }
}
