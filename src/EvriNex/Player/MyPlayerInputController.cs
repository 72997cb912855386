using System;
using CraftyVoxelEngine;
using EvriNex.Models;
using UnityEngine;

namespace EvriNex.Player
{
    /// <summary>
    /// The local player's body in the world: an object at the model's position with eyes above
    /// it, falls below the world, spawn resets. Movement input is the engine's.
    /// </summary>
    public class MyPlayerInputController : IDisposable
    {
        // Height of the eyes over the feet, and the depth a fall ends the life at.
        private const float EyesHeight = 1.6f;
        private const float FallDepth = -50f;

        public event Action Fallen;
        public event Action<GameObject, VoxelKey> ProjectileHitHappened;

        public MyPlayerStatsModel Model { get; private set; }
        public MyPlayerActionsHandler ActionsHandler { get; private set; }
        public GameObject GameObject { get; private set; }
        public Transform EyesTransform { get; private set; }

        public bool Started { get; private set; }
        public bool Enabled { get; set; }
        public bool AllowSafeFall { get; set; }
        public bool UiAdded { get; private set; }

        private Vector3 lastSpawnPosition_;
        private Vector3 lastSpawnRotation_;

        public MyPlayerInputController(MyPlayerStatsModel model)
        {
            Model = model;
            ActionsHandler = new MyPlayerActionsHandler(model);
        }

        /// <summary>
        /// Makes the player's object and eyes.
        /// </summary>
        public void Start()
        {
            if (Started)
                return;
            Started = true;
            GameObject = new GameObject("MyPlayer");
            var eyes = new GameObject("Eyes");
            eyes.transform.SetParent(GameObject.transform, false);
            eyes.transform.localPosition = new Vector3(0f, EyesHeight, 0f);
            EyesTransform = eyes.transform;
        }

        public void AddUi()
        {
            Start();
            UiAdded = true;
        }

        public void Resubscribe()
        {
            Start();
        }

        /// <summary>
        /// Puts the player at a spawn point; a teleport keeps the last spawn point.
        /// </summary>
        public void ResetPosition(Vector3 position, Vector3 rotation, bool teleport)
        {
            Start();
            if (!teleport)
            {
                lastSpawnPosition_ = position;
                lastSpawnRotation_ = rotation;
            }
            GameObject.transform.position = position;
            GameObject.transform.eulerAngles = new Vector3(0f, rotation.y, 0f);
            Model.SetPosition(position, rotation);
        }

        public void ResetToLastSpawn()
        {
            ResetPosition(lastSpawnPosition_, lastSpawnRotation_, false);
        }

        /// <summary>
        /// Moves the player; below the world it has fallen (unless a safe fall is allowed, which
        /// brings it back to its spawn).
        /// </summary>
        public void Move(Vector3 position, Vector3 rotation)
        {
            Start();
            GameObject.transform.position = position;
            Model.SetPosition(position, rotation);
            if (position.y >= FallDepth || Model.IsDead)
                return;
            if (AllowSafeFall)
                ResetToLastSpawn();
            else if (Fallen != null)
                Fallen();
        }

        public void Dispose()
        {
            Fallen = null;
            ProjectileHitHappened = null;
            if (GameObject != null)
                UnityEngine.Object.Destroy(GameObject);
        }
    }
}
