/*
 * Abstract tutorial step that completes when a window reaches the visibility given by OpenState,
 * which is true (open) unless a subclass overrides it. Subclasses supply the window, and the step
 * listens to its view changes from OnStart until OnComplete.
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

namespace Game.Tutorial
{
	public abstract class TutorialStateOpenSomeWindow : TutorialStateCraft
	{
		protected abstract GameWindow Window { get; }
		
		protected TutorialStateOpenSomeWindow () { }
		
		protected virtual bool OpenState
		{
			get
			{
				return true;
			}
		}
		
		public override void OnStart()
		{
			// When the step waits for a close and no label target was set, the window's close
			// button becomes the highlighted object.
			if (label.tutorialObject == null && label.itemId == 0)
			{
				if (!OpenState)
				{
					label.tutorialObject = new TutorialGameObject(Window.Hierarchy.closeButton.gameObject);
				}
			}
			
			Window.ViewChanged += HandleCraftWindowOpened;
		}
		
		public override void OnComplete()
		{
			Window.ViewChanged -= HandleCraftWindowOpened;
		}
		
		private void HandleCraftWindowOpened (object sender, BoolEventArguments e) {
			// Checks the window's current visibility, not the event argument.
			if (Window.Visible == OpenState)
			{
				Complete();
			}
		}
	}
}
