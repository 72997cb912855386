/*
 * Builds the placed shapes of an island from its content rows and completes each one once its
 * model bundle is available. InitLoading first destroys any earlier set, then for every row
 * creates a ShapeInstance under a fresh root object. When the row's model has a bundle, it starts
 * a bundle load on the default queue, and it always queues a Ready step with the queue manager.
 * Ready fits the loaded model and raises OnShapeReady.
 */
using System;
using System.Collections.Generic;
using EvriNex.World;
using SolleTo.Infrastructure;
using SolleTo.Infrastructure.FileSystem;
using UnityEngine;

namespace EvriNex.ShapeEngine
{
    /// <summary>
    /// The placed objects of the loaded island. InitLoading places a shape for each content row and
    /// queues its model's bundle; OnShapeReady reports each shape once its model is in place.
    /// </summary>
    public class ShapeManager : Singleton
    {
        public event EventHandler<ShapeEventArgs> OnShapeReady;

        public List<ShapeInstance> Shapes { get; private set; } = new List<ShapeInstance>();

        private GameObject root_;

        public void InitLoading(List<ShapeInstanceEntries> entries)
        {
            Clear();
            root_ = new GameObject("Shapes");
            var filesManager = SingletonManager.Get<FilesManager>();
            var queueManager = SingletonManager.Get<QueueManager>();
            foreach (var entry in entries)
            {
                var shape = new ShapeInstance(entry, root_.transform);
                Shapes.Add(shape);
                // An override model id, when present, replaces the row's own model id.
                int modelId = entry.override_model_id ?? entry.model_id;
                FileHolder model = null;
                // A model that is unknown or has no bundle leaves the holder null, but the shape
                // still gets a Ready call and is reported without a model.
                if (GameWorldContentMap.ObjectModels != null &&
                    GameWorldContentMap.ObjectModels.TryGetValue(modelId, out var modelEntry) &&
                    !string.IsNullOrEmpty(modelEntry.bundle))
                {
                    model = filesManager.AddLoadBundleTask(modelEntry.GetFullBundlePath(), queueManager.DefaultQueue, true, true);
                }
                queueManager.AddTask(() => Ready(shape, model));
            }
        }

        private void Ready(ShapeInstance shape, FileHolder model)
        {
            // A shape removed by a later Clear (a new InitLoading or Dispose) is no longer in
            // Shapes, so its pending Ready does nothing.
            if (!Shapes.Contains(shape)) return;
            // If the holder has no loaded bundle, the shape keeps no model but is still reported.
            if (model != null && model.loadedAssetBundle != null) shape.SetModel(model.Instantiate() as GameObject);
            OnShapeReady?.Invoke(this, new ShapeEventArgs(shape));
        }

        public void SetActiveShapesByType(int typeId, bool active)
        {
            foreach (var shape in Shapes)
            {
                if (shape.typeId == typeId) shape.Active = active;
            }
        }

        private void Clear()
        {
            foreach (var shape in Shapes)
            {
                shape.Destroy();
            }
            Shapes.Clear();
            if (root_ != null) UnityEngine.Object.Destroy(root_);
            root_ = null;
        }

        public override void Dispose()
        {
            Clear();
            OnShapeReady = null;
        }
    }
}
