/*
 * When processing in Unity, subscribes the inherited Update to a Unity update event singleton, and
 * unsubscribes it on Dispose.
 */
using SolleTo.Infrastructure;
using System;

namespace SolleTo
{
	public class CraftyThreadDataTransfer<T> : ThreadDataTransfer<T>
	{
		public CraftyThreadDataTransfer(bool processInUnity, bool permanent) : base(processInUnity)
		{
			if (processInUnity)
			{
				unityEvent_ = !permanent
					? SingletonManager.Get<UnityEvent>()
					: SingletonManager.Get<PermanentUnityEvent>();

				unityEvent_.Subscribe(UnityEventType.Update, Update);
			}
		}

		public override void Dispose()
		{
			base.Dispose();

			// Null when processInUnity was false, so there is no subscription to undo.
			if (unityEvent_ != null)
			{
				unityEvent_.Unsubscribe(UnityEventType.Update, Update);
			}
		}

		private UnityEvent unityEvent_;
	}
}
