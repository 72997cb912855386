/*
 * Tracks the mesh hierarchies that draw one chunk, identified by ChunkKey. It creates them on
 * request through the shared viewManager, shows or hides them together, and destroys them all on
 * Clear. viewManager must be assigned before the first GetOrCreate call that needs a new view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CraftyVoxelEngine
{
    public class ChunkView
    {
        public VoxelKey ChunkKey;
        public VoxelViewManager viewManager;

        public ChunkView()
        {
            Views = new List<ChunkViewHierarchy>();
        }

        public List<ChunkViewHierarchy> Views { get; private set; }

        public bool visible { get; private set; }

        public ChunkViewHierarchy GetOrCreate(int i)
        {
            if (i < Views.Count)
            {
                return Views[i];
            }
            // A new view is appended, so it always sits at the old Views.Count index.
            var v = viewManager.CreateMeshObject(ChunkKey, i);
            Views.Add(v);
            return v;
        }

        public void SetActive(bool active)
        {
            visible = active;
            var viewsCount = Views.Count;

            for (int i = 0; i < viewsCount; i++)
            {
                Views[i].gameObject.SetActive(active);
            }
        }

        public void Clear()
        {
            var viewsCount = Views.Count;
            for (int i = 0; i < viewsCount; i++)
            {
                UnityEngine.Object.Destroy(Views[i].gameObject);
            }
            // Emptying the list after destroying the objects lets a later GetOrCreate(0) build a
            // fresh view.
            Views.Clear();
        }
    }
}
