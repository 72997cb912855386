using System;
using SolleTo.Infrastructure.FileSystem;
using SolleTo.Utils.Unity;
using UnityEngine;

namespace EvriNex.ShapeEngine
{
    /// <summary>
    /// One placed object of the island: its content row, a container at its place and the model
    /// instantiated in it (Transform; the container's own until the model has loaded).
    /// </summary>
    public class ShapeInstance
    {
        /// <summary>Unity layers of shapes the player passes through and of solid ones.</summary>
        public const int PassableLayer = 11;
        public const int SolidLayer = 12;

        public ShapeInstanceEntries IslandObject { get; private set; }
        public GameObject Container { get; private set; }
        public Transform Transform { get; private set; }

        /// <summary>
        /// While true the renderer shows and hides the shape by distance; callers that place the
        /// shape themselves turn it off.
        /// </summary>
        public bool IsForceActiveByVisible = true;

        public string CurrentAnimationState { get; private set; }

        public int id => IslandObject.id;
        public int typeId => IslandObject.type_id;

        public bool Active
        {
            get { return Container.activeSelf; }
            set { Container.SetActive(value); }
        }

        public ShapeInstance(ShapeInstanceEntries entry, Transform parent)
        {
            IslandObject = entry;
            Container = new GameObject("Shape " + entry.id);
            Container.transform.SetParent(parent, false);
            Container.transform.position = Vector3Utils.SafeParse(entry.position, ';');
            Container.transform.rotation = Quaternion.Euler(Vector3Utils.SafeParse(entry.rotation, ';'));
            Transform = Container.transform;
        }

        /// <summary>
        /// The box the shape takes for the player and the pointer: one cell wide and two high
        /// standing on its place, three cells each way with the big collider.
        /// </summary>
        public void GetBox(out Vector3 min, out Vector3 max)
        {
            var half = IslandObject.bigCollider ? new Vector3(1.5f, 3f, 1.5f) : new Vector3(0.5f, 2f, 0.5f);
            var p = Container.transform.position;
            min = new Vector3(p.x - half.x, p.y, p.z - half.z);
            max = new Vector3(p.x + half.x, p.y + half.y, p.z + half.z);
        }

        internal void SetModel(GameObject model)
        {
            if (model == null) return;
            model.transform.SetParent(Container.transform, false);
            Transform = model.transform;
            model.AddComponent<Shape>().instance = this;
            SetLayer(IslandObject.isPassable);
        }

        public void Animate(string animation)
        {
            // The model's animator is the renderer's; the state is what the callers read back.
            CurrentAnimationState = animation;
        }

        /// <summary>
        /// The model's idle animation plays in a loop (trophies of a level): the renderer's side.
        /// </summary>
        public void SetLoopAnimation()
        {
        }

        public void RemoveColliders()
        {
            foreach (var collider in Container.GetComponentsInChildren<Collider>())
            {
                UnityEngine.Object.Destroy(collider);
            }
        }

        public void SetLayer(bool passable)
        {
            GameObjectUtils.SetLayer(Container, passable ? PassableLayer : SolidLayer);
        }

        /// <summary>
        /// Puts an instance of the loaded file (an effect) into the model.
        /// </summary>
        public void AddObject(FileHolder holder)
        {
            if (holder == null) return;
            var obj = holder.Instantiate() as GameObject;
            if (obj != null) obj.transform.SetParent(Transform, false);
        }

        internal void Destroy()
        {
            UnityEngine.Object.Destroy(Container);
        }
    }

    public class ShapeEventArgs : EventArgs
    {
        public ShapeInstance Shape { get; private set; }

        public ShapeEventArgs(ShapeInstance shape)
        {
            Shape = shape;
        }
    }

    /// <summary>
    /// Which content table the shapes of a place come from.
    /// </summary>
    public enum ShapeSource
    {
        Lobby,
        Level,
        Common
    }

    /// <summary>
    /// type_id values of lobby shapes that widgets look for.
    /// </summary>
    public static class ShapeType
    {
        public const int TYPE_NEXT = 13;
        public const int GOTTCHA = 14;
    }

    /// <summary>
    /// On a shape's model: what a physics ray that hit the model hit.
    /// </summary>
    public class Shape : MonoBehaviour
    {
        public ShapeInstance instance;
    }
}
