/*
 * Keeps receivers in lists keyed by event type; SendEvent calls ProcessEvent on those of that type
 * whose Id equals the given id.
 */
using System.Collections.Generic;
using SolleTo.Unity;

namespace SolleTo.Unity.AnimationControlEvents
{
	public class AnimationControlEventsController : PermanentSingleton
	{
		private readonly Dictionary<AnimationControlEvent, List<IAnimationControlEventsReceiver>> _receivers;

		public AnimationControlEventsController()
		{
			_receivers = new Dictionary<AnimationControlEvent, List<IAnimationControlEventsReceiver>>();
		}

		public void Subscribe(IAnimationControlEventsReceiver receiver)
		{
			// The list is created on the first subscribe for a type; subscribing one receiver
			// twice adds it twice, so one event calls it twice.
			if (!_receivers.ContainsKey(receiver.EventType))
				_receivers.Add(receiver.EventType, new List<IAnimationControlEventsReceiver>());

			_receivers[receiver.EventType].Add(receiver);
		}

		public void Unsubscribe(IAnimationControlEventsReceiver receiver)
		{
			if (!_receivers.ContainsKey(receiver.EventType))
				return;

			_receivers[receiver.EventType].Remove(receiver);
		}

		/// <param name="eventType">Type of event</param>
		/// <param name="receiverId">Id of object that should react</param>
		public void SendEvent(AnimationControlEvent eventType, string receiverId = null)
		{
			if (!_receivers.ContainsKey(eventType))
				return;

			foreach (var r in _receivers[eventType])
			{
				// Matching is exact: with the default null id, only receivers whose Id is null
				// respond, not all of them.
				if (r.Id != receiverId)
					continue;

				r.ProcessEvent();
			}
		}
	}
}
