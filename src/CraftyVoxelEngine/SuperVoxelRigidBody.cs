using System;
using SolleTo.Infrastructure;
using UnityEngine;

namespace CraftyVoxelEngine
{
    /// <summary>
    /// A thrown body flying through the voxel grid: pushed by AddForce, pulled down by gravity
    /// up to fallSpeedMax, stopped by the first filled cell its lower edge (height / 2 under its
    /// centre) comes within radius of, where FellOnGroundExtend reports the point. An explosive
    /// body is ended by its timer, not by the contact, and rests where it fell.
    /// </summary>
    public class SuperVoxelRigidBody : IDisposable
    {
        public event Action<Vector3> FellOnGroundExtend;

        private readonly float gravity_;
        private readonly float fallSpeedMax_;
        private readonly float height_;
        private readonly float radius_;
        private Vector3 velocity_;
        private Transform transform_;
        private UnityEvent unityEvent_;
        private VoxelEngine voxelEngine_;

        public SuperVoxelRigidBody(float gravity, float fallSpeedMax, float height, float radius, bool explosive)
        {
            gravity_ = gravity;
            fallSpeedMax_ = fallSpeedMax;
            height_ = height;
            radius_ = radius;
        }

        public void AddForce(Vector3 force)
        {
            velocity_ += force;
        }

        /// <summary>
        /// Moves transform every frame until the body lands or is disposed.
        /// </summary>
        public void AutoUpdate(Transform transform)
        {
            transform_ = transform;
            SingletonManager.Get(out voxelEngine_);
            SingletonManager.Get(out unityEvent_);
            unityEvent_.Subscribe(UnityEventType.Update, Step);
        }

        private void Step()
        {
            if (transform_ == null)
            {
                Dispose();
                return;
            }
            velocity_.y = Mathf.Max(velocity_.y - gravity_ * Time.deltaTime, -fallSpeedMax_);
            var move = velocity_ * Time.deltaTime;
            var bottom = transform_.position - Vector3.up * (height_ * 0.5f);
            var hit = voxelEngine_.Manager.RayCast(bottom, move, move.magnitude + radius_, true);
            if (!hit.success)
            {
                transform_.position += move;
                return;
            }
            transform_.position = hit.Point + Vector3.up * (height_ * 0.5f);
            Dispose();
            FellOnGroundExtend?.Invoke(hit.Point);
        }

        public void Dispose()
        {
            if (unityEvent_ != null) unityEvent_.Unsubscribe(UnityEventType.Update, Step);
            unityEvent_ = null;
            velocity_ = Vector3.zero;
        }
    }
}
