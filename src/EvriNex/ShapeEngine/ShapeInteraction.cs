using System;
using System.Collections.Generic;
using CraftyVoxelEngine;
using SolleTo.Infrastructure;
using UnityEngine;

namespace EvriNex.ShapeEngine
{
    /// <summary>
    /// The player and the placed objects: which shape the crosshair points at within reach, and
    /// InteractiveShapeEnter / InteractiveShapeExit when the player's eyes (the first-person
    /// camera) get into or out of a shape's box.
    /// </summary>
    public class ShapeInteraction
    {
        public event EventHandler<ShapeEventArgs> InteractiveShapeEnter;
        public event EventHandler<ShapeEventArgs> InteractiveShapeExit;

        private readonly ShapeManager shapeManager_;
        private readonly RaycastManager raycastManager_;
        private readonly HashSet<ShapeInstance> inside_ = new HashSet<ShapeInstance>();

        public ShapeInteraction()
        {
            SingletonManager.Get(out shapeManager_);
            SingletonManager.TryGet(out raycastManager_);
            SingletonManager.Get<UnityEvent>().Subscribe(UnityEventType.Update, TestPlayer);
        }

        /// <summary>
        /// The pointer is the crosshair, so the ray is the camera's own.
        /// </summary>
        public bool CheckIfShape(Vector2 pointerPosition, out ShapeInstance shape, out float distance)
        {
            shape = null;
            distance = raycastManager_ != null ? raycastManager_.distance : 5f;
            var camera = Camera.main;
            if (camera == null) return false;
            var origin = camera.transform.position;
            var direction = camera.transform.forward;
            foreach (var candidate in shapeManager_.Shapes)
            {
                if (!candidate.Active) continue;
                candidate.GetBox(out var min, out var max);
                if (Intersect(origin, direction, min, max, out var t) && t <= distance)
                {
                    shape = candidate;
                    distance = t;
                }
            }
            return shape != null;
        }

        private static bool Intersect(Vector3 origin, Vector3 direction, Vector3 min, Vector3 max, out float t)
        {
            float near = 0f, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(direction[i]) < 1e-6f)
                {
                    if (origin[i] < min[i] || origin[i] > max[i]) { t = 0f; return false; }
                    continue;
                }
                float a = (min[i] - origin[i]) / direction[i], b = (max[i] - origin[i]) / direction[i];
                near = Mathf.Max(near, Mathf.Min(a, b));
                far = Mathf.Min(far, Mathf.Max(a, b));
            }
            t = near;
            return near <= far;
        }

        /// <summary>
        /// A tap on a trophy of the island opens the window of the level it stands for (its
        /// target_id); the click is taken either way, so that it does not reach voxel interaction.
        /// </summary>
        public void HandleClick(object sender, InputEventArgs args)
        {
            args.used = true;
            if (CheckIfShape(args.pointerPosition, out ShapeInstance shape, out _) &&
                shape.typeId == global::Content.ContentMap.GameConstants.TROPHY)
            {
                SingletonManager.Get<Game.LevelsManager>().ShowLevelWindow(shape.IslandObject.target_id);
            }
        }

        private void TestPlayer()
        {
            var camera = Camera.main;
            if (camera == null) return;
            var p = camera.transform.position;
            foreach (var shape in shapeManager_.Shapes)
            {
                shape.GetBox(out var min, out var max);
                bool inside = shape.Active && p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
                if (inside && inside_.Add(shape))
                    InteractiveShapeEnter?.Invoke(this, new ShapeEventArgs(shape));
                else if (!inside && inside_.Remove(shape))
                    InteractiveShapeExit?.Invoke(this, new ShapeEventArgs(shape));
            }
        }
    }
}
