/*
 * Invisible final tutorial step that destroys all tutorial loot at start. Two seconds later it
 * shows the hidden HUD again, sends completion statistics and has the levels manager complete and
 * then quit the level.
 */
using Content;
using EvriNex;
using EvriNex.Gui;
using EvriNex.Infrastructure;
using EvriNex.Managers;
using EvriNex.Player;
using EvriNex.ShapeEngine;
using CraftyVoxelEngine;
using UnityEngine;

namespace Game.Tutorial
{
	public class TutorialStateStartGameComplete : TutorialStateStartGame
	{
		private InputObserver _inputObserver;
		
		private LevelsManager _levelsManager;
		
		public TutorialStateStartGameComplete () : base()
		{
			invisible = true;
			
			SingletonManager.Get(out _inputObserver);
			SingletonManager.Get(out _levelsManager);
		}
		
		public override void OnStart()
		{
			ProcessVoxelInteraction();
			
			WaitPortalExit();
		}
		
		private void ProcessVoxelInteraction()
		{
			VoxelEngine voxelEngineLink;
			
			SingletonManager.TryGet(out voxelEngineLink);
		}
		
		private void WaitPortalExit()
		{
			// Destroys each loot object before clearing the shared dictionary, so no spawned item
			// is left in the scene.
			foreach(var loot in TutorialManager.loots)
			{
				loot.Value.Destroy();
			}
			
			TutorialManager.loots.Clear();
			
			ForceExitTutor();
		}
		
		private void ForceExitTutor()
		{
			// When the 2-second timer fires, the level is marked complete before it is quit.
			new SolleTo.Utils.UnityTimer(2f, true).Completeted += 
			() =>
			{
				RestoreUIState();
				
				StatisticsManager.SendEvent("af_tutorial_12");
				
				StatisticsManager.SendEvent ("af_tutorial_complete");
				
				_levelsManager.CompleteLevel();
				_levelsManager.QuitLevel();
			};
		}
		
		private void OnWaitPortalExit(object sender, ShapeEventArgs args)
		{
			ShapeInstance shape = args.Shape;
			
			// Only finish-level shapes count. The handler unsubscribes first, so the events are
			// sent once.
			if (shape.typeId == ContentMap.GameConstants.FINISH_LEVEL_TASK)
			{
				_inputObserver.ShapeInteraction.InteractiveShapeEnter -= OnWaitPortalExit;

				StatisticsManager.SendEvent ("af_tutorial_12");
				
				StatisticsManager.SendEvent ("af_tutorial_complete");
				
				RestoreUIState();
				
				Complete();
			}
		}
		
		/// <summary>
		/// Shows every HUD part the tutorial hides, including the grenade and the melee slots, which
		/// are not in the rotate step's list.
		/// </summary>
		private void RestoreUIState()
		{
			SetStateUI(new[]
			{
				TutorialObjectID.Move,
				TutorialObjectID.MeleeWeapons,
				TutorialObjectID.Jump,
				TutorialObjectID.ChangeWeapon,
				TutorialObjectID.Grenade,
				TutorialObjectID.MenuButton,
				TutorialObjectID.Attack,
			}, true);
		}
	}
}
