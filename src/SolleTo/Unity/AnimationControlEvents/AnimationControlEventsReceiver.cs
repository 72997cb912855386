/*
 * A component that is registered with the controller singleton while enabled and fires its
 * Animator trigger when an event of its type arrives for its Id.
 */
using UnityEngine;
using SolleTo.Unity;

namespace SolleTo.Unity.AnimationControlEvents
{
	public class AnimationControlEventsReceiver : MonoBehaviour, IAnimationControlEventsReceiver
	{
		public AnimationControlEvent EventTypeValue;
		public string TriggerName;

		private Animator _animator;
		private AnimationControlEventsController controller;

		private IAnimationControlEventsMeta _meta;
		public string Id
		{
			// Id comes from an IAnimationControlEventsMeta on this object or a child; without one
			// it is null.
			get { return _meta != null ? _meta.AnimationObjectId : null; }
		}

		public AnimationControlEvent EventType
		{
			get { return EventTypeValue; }
		}

		public void ProcessEvent()
		{
			_animator.SetTrigger(TriggerName);
		}

		private void Awake()
		{
			_animator = GetComponent<Animator>();
			_meta = GetComponentInChildren<IAnimationControlEventsMeta>();
		}

		private void OnEnable()
		{
			// When TryGet finds no controller, nothing is subscribed.
			if (SingletonManager.TryGet(out controller))
				controller.Subscribe(this);
		}

		private void OnDisable()
		{
			if (SingletonManager.TryGet(out controller))
				controller.Unsubscribe(this);
		}
	}
}
