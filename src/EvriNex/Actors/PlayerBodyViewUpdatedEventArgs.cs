/*
 * Carries the renderer, animator, spine bone and head collider of an updated player body view.
 */
using UnityEngine;

namespace EvriNex.Actors
{
    public class PlayerBodyViewUpdatedEventArgs
    {
        public Renderer Renderer;
        public GameObject GameObject;
        public Animator Animator;
        public Transform SpineBone;
        public Collider HeadCollider;
    }
}
