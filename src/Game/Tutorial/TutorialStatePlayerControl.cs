/*
 * Base for tutorial steps that need a check on every frame. OnStart subscribes the virtual Update
 * to the engine's update event and OnComplete removes it, so subclasses that override those
 * methods must call the base versions.
 */
using Content;
using UnityEngine;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using EvriNex.Content;
using EvriNex.Managers;
using EvriNex.Player;
using EvriNex.Models;
using EvriNex;
using EvriNex.Gui;
using CraftyVoxelEngine;
using SolleTo;
using EvriNex.Infrastructure;

namespace Game.Tutorial
{
	public class TutorialStatePlayerControl : TutorialStateStartGame
	{
		protected MyPlayerManager myPlayerManager;
		/// <summary>
		/// Reference value for subclasses; the rotate step stores the camera's starting forward
		/// vector here.
		/// </summary>
		protected Vector3 start;
		private UnityEvent unityEvent;
		
		public TutorialStatePlayerControl () : base()
		{
			SingletonManager.Get(out myPlayerManager);
			SingletonManager.Get(out unityEvent);
		}
		
		public override void OnComplete()
		{
			unityEvent.Unsubscribe(UnityEventType.Update, Update);
		}
		
		public override void OnStart()
		{
			unityEvent.Subscribe(UnityEventType.Update, Update);
		}
		
		protected virtual void Update () {}
	}
}
