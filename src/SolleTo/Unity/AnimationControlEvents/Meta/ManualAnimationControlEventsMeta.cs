/*
 * Supplies an animation object id that other code sets directly.
 */
using UnityEngine;

namespace SolleTo.Unity.AnimationControlEvents.Meta
{
	public class ManualAnimationControlEventsMeta : MonoBehaviour, IAnimationControlEventsMeta
	{
		public string AnimationObjectId { get; set; }
	}
}
