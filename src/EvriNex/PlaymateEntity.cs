/*
 * Creates a scene object named after the player and places it at the model's position and
 * rotation. It anchors a PlaymateController to that object and moves the object on every
 * PositionUpdated. Dispose undoes all three.
 */
using System;
using EvriNex.Models;
using UnityEngine;

namespace EvriNex
{
    /// <summary>
    /// Another player (or a mob) in the world: an object that follows the model's position and
    /// carries its body.
    /// </summary>
    public class PlaymateEntity : IDisposable
    {
        public PlaymateController Controller { get; private set; }
        public PlayerStatsModel Model { get; private set; }
        public Transform Transform { get; private set; }

        public PlaymateEntity(PlayerStatsModel model)
        {
            Model = model;
            Transform = new GameObject("Playmate " + model.persId).transform;
            Transform.position = model.Position;
            Transform.eulerAngles = model.Rotation;
            Controller = new PlaymateController(model);
            Controller.SetAnchor(Transform);
            model.PositionUpdated += HandlePositionUpdated;
        }

        private void HandlePositionUpdated(bool interpolate)
        {
            // Snaps to the new values; the interpolate flag is ignored here.
            Transform.position = Model.Position;
            Transform.eulerAngles = Model.Rotation;
        }

        public void Dispose()
        {
            Model.PositionUpdated -= HandlePositionUpdated;
            Controller.Dispose();
            // Unity's null check also covers a transform whose object was already destroyed.
            if (Transform != null)
                UnityEngine.Object.Destroy(Transform.gameObject);
        }
    }
}
