using Content;
using UnityEngine;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using EvriNex.Content;
using EvriNex.Managers;
using EvriNex.Player;
using EvriNex.Player.Hands;
using EvriNex.Models;
using EvriNex;
using EvriNex.PickUp;
using EvriNex.CraftEngine;
using EvriNex.Gui;
using EvriNex.Gui.Storyline;
using CraftyEngine.Networking;
using CraftyVoxelEngine;
using EvriNex.Weapon;
using EvriNex.WorldEntity;
using EvriNex.Triggers;
using CraftyEngine.Camera;
using CraftyEngine.Infractructure;
using EvriNex.Location;
using SolleTo;
using EvriNex.Infrastructure;
using EvriNex.Player.Controller;

namespace Game.Tutorial
{
	/// <summary>
	/// Base for steps that check state every frame. Subclasses override Update, which is subscribed
	/// in OnStart and removed in OnComplete, so overrides of those two must call the base versions.
	/// </summary>
	public class TutorialStatePlayerControl : TutorialStateStartGame
	{
		protected MyPlayerManager myPlayerManager;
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
