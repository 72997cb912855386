using System;
using EvriNex.Models;
using SolleTo.Utils;
using UnityEngine;

namespace EvriNex.Actors
{
    /// <summary>
    /// A player's body in the world, made for the model's body type. Its meshes, materials and
    /// animations are the renderer's; an object with a spine and a capsule collider (on the
    /// collider layer, carrying the model) stands for the body.
    /// </summary>
    public abstract class BodyView : AnimatedItemView, IDisposable
    {
        public event Action<PlayerBodyViewUpdatedEventArgs> Updated;
        // the artikul now in hand
        public event Action<int> HandItemUpdated;

        public abstract BodyType Type { get; }

        public AnimatedItemView ItemView { get; protected set; }

        public GameObject GameObject { get; private set; }
        public bool Visible { get; private set; }
        public int ColliderLayer { get; private set; }
        public int SelectedArtikul { get; private set; }

        protected PlayerStatsModel model_;

        public void SetModel(PlayerStatsModel model)
        {
            model_ = model;
        }

        /// <summary>
        /// Makes the body object once; like a loaded asset, it is reported to listeners on the
        /// next frame.
        /// </summary>
        public void Load()
        {
            if (GameObject == null)
            {
                GameObject = new GameObject(Type + "Body " + model_.persId);
                var spine = new GameObject("Spine");
                spine.transform.SetParent(GameObject.transform, false);
                var collider = GameObject.AddComponent<CapsuleCollider>();
                collider.center = new Vector3(0f, 0.9f, 0f);
                collider.height = 1.8f;
                collider.radius = 0.4f;
                GameObject.AddComponent<PlayerModelHolder>().Model = model_;
                GameObject.layer = ColliderLayer;
                SetVisible(model_.visibility.Visible);
            }
            var loaded = new UnityTimer(0f, true, false);
            loaded.Completeted += ReportLoaded;
        }

        private void ReportLoaded()
        {
            if (GameObject != null && Updated != null)
                Updated(new PlayerBodyViewUpdatedEventArgs { GameObject = GameObject, SpineBone = GameObject.transform.Find("Spine") });
        }

        public void UpdateSetSelectedArtikul()
        {
            SelectedArtikul = model_.SelectedArtikul;
            if (HandItemUpdated != null)
                HandItemUpdated(SelectedArtikul);
        }

        public void SetVisible(bool visible)
        {
            Visible = visible;
            if (GameObject != null)
                GameObject.SetActive(visible);
        }

        public void SetColliderLayer(int layer)
        {
            ColliderLayer = layer;
            if (GameObject != null)
                GameObject.layer = layer;
        }

        public void ResetAnimator()
        {
        }

        public void Dispose()
        {
            if (GameObject != null)
                UnityEngine.Object.Destroy(GameObject);
            GameObject = null;
            Updated = null;
            HandItemUpdated = null;
        }
    }

    public class HumanBodyView : BodyView
    {
        private class HandItemView : AnimatedItemView
        {
        }

        public HumanBodyView()
        {
            ItemView = new HandItemView();
        }

        public override BodyType Type
        {
            get { return BodyType.Human; }
        }
    }

    public class MobBodyView : BodyView
    {
        public override BodyType Type
        {
            get { return BodyType.Mob; }
        }
    }
}
