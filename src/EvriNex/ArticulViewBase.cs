using System;
using UnityEngine;

namespace EvriNex
{
    /// <summary>
    /// An artikul shown in the world (in hand, on a shelf, as a star). Its look is the renderer's;
    /// the container object is what callers place and scale.
    /// </summary>
    public abstract class ArticulViewBase : IDisposable
    {
        public GameObject Container { get; protected set; }
        public int ArtikulId { get; protected set; }

        public virtual void Render(Transform parent, int artikulId)
        {
            ArtikulId = artikulId;
            Container = new GameObject(GetType().Name + " " + artikulId);
            Container.transform.SetParent(parent, false);
        }

        public void Dispose()
        {
            if (Container != null)
                UnityEngine.Object.Destroy(Container);
            Container = null;
        }
    }
}
