/*
 * Tutorial step that highlights the prompt button and completes on the first prompt activation. It
 * subscribes to the prompts manager in OnStart and unsubscribes in OnComplete.
 */
using SolleTo.Infrastructure;
using EvriNex;
using EvriNex.Infrastructure;
using EvriNex.Gui;
using Content;
using UnityEngine;
using EvriNex.Content;
using EvriNex.Managers;
using EvriNex.Player;
using EvriNex.Models;
using CraftyVoxelEngine;
using SolleTo.Utils;
using SolleTo;

namespace Game.Tutorial
{
	public class TutorialStateUsePrompts : TutorialState
	{
		private PromptsManager promptsManager_;
		
		public TutorialStateUsePrompts()
		{
			label.itemId = TutorialObjectID.PromptButton;
			label.anchor = TutorialAnchor.Side;
			
			arrow = new TutorialHighlight();
			arrow.anchor = TutorialAnchor.Center;
			
			promptsManager_ = SingletonManager.Get<PromptsManager>();
		}
		
		public override void OnStart()
		{
			promptsManager_.PromptActivated += HandlePromptActivated;
		}
		
		public override void OnComplete()
		{
			promptsManager_.PromptActivated -= HandlePromptActivated;
		}
		
		/// <summary>
		/// The prompt index is ignored, so any prompt completes the step.
		/// </summary>
		private void HandlePromptActivated (int i) {
			Complete();
		}
	}
}
