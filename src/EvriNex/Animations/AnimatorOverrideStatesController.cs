using UnityEngine;

namespace EvriNex.Animations
{
    /// <summary>
    /// Drives the states of an Animator with the given number of layers.
    /// </summary>
    public class AnimatorOverrideStatesController
    {
        protected readonly int layersCount_;

        public Animator Animator { get; private set; }

        public AnimatorOverrideStatesController(int layersCount)
        {
            layersCount_ = layersCount;
        }

        public void SetAnimator(Animator animator)
        {
            Animator = animator;
        }
    }
}
