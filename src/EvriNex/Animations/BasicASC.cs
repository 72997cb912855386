/*
 * Prepares an Animator on a given object: it reuses the object's Animator or adds one, turns on
 * root motion, passes it to the base controller and sets layer 1 to full weight.
 */
using UnityEngine;

namespace EvriNex.Animations
{
	public class BasicAsc : AnimatorOverrideStatesController
	{
		public BasicAsc(int layersCount) : base(layersCount)
		{
		}

		public void SetGameObject(GameObject instaince)
		{
			if (instaince == null)
			{
				Log.Animation("Warning: Failed to init AnimatorStateController with null GameObject");
				return;
			}

			var animator = instaince.GetComponent<Animator>();
			if (animator == null)
				animator = instaince.AddComponent<Animator>();

			animator.applyRootMotion = true;
			
			SetAnimator(animator);
			SetLayerWeight(true);
		}
		
		public void ResetLayerWeight()
		{
			// Nothing is done until the animator is initialized and has a controller.
			if (Animator == null || !Animator.isInitialized || Animator.runtimeAnimatorController == null)
				return;

			Animator.SetLayerWeight(1, 1f);
		}

		public void SetLayerWeight(bool idle)
		{
			ResetLayerWeight();
		}
	}
}
