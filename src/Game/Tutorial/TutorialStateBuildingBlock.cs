/*
 * Tutorial step that has the player build a set number of voxel blocks. OnStart turns off free
 * prompt mode, shows the type-3 place shapes, attaches an arrow to the voxel cursor and subscribes
 * to voxel builds, while the per-frame Update from the player-control base keeps the arrow on the
 * cursor. When the count reaches the configured target, the step unsubscribes, hides the shapes,
 * destroys the arrow, completes and turns free prompt mode back on.
 */
using Content; 
using UnityEngine;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using EvriNex;
using EvriNex.Infrastructure;
using EvriNex.Gui;
using EvriNex.Managers;
using EvriNex.Models;
using CraftyVoxelEngine;
using CraftyVoxelEngine.FX;
using EvriNex.Player;
using EvriNex.ShapeEngine;
using EvriNex.Content;
using DG.Tweening;

namespace Game.Tutorial
{
	public sealed class TutorialStateBuildingBlock : TutorialStatePlayerControl
	{
		private readonly GameEngineBindings _voxelInteraction;
		private PromptsManager _promptsManager;

		private readonly int _targetAmountBuildingVoxel;
		private int _amountBuildingVoxel;

		private VoxelCursor _cursor;
		private Transform _arrow;
		

		public TutorialStateBuildingBlock()
		{
			invisible = true;
			_targetAmountBuildingVoxel = ContentMap.GameConstants.TUTORIAL_BUILDING_BLOCK_COUNT;

			SingletonManager.Get (out _voxelInteraction);
			SingletonManager.Get (out _promptsManager);
		}

		public override void OnStart()
		{
			base.OnStart();
			
			_promptsManager.freeMode = false;
			_promptsManager.CurrentPrompt.completed = true;
			_promptsManager.ShowActualPrompt();
			
			SetMovingPlace(true);
			
			CreateArrowForVoxelCursor();

			WaitVoxelBuild();
		}
		
		private void CreateArrowForVoxelCursor()
		{
			_cursor = SingletonManager.Get<VoxelInteractionEffects>().voxelCursor;
			_arrow = _promptsManager.view.CreateArrow(_cursor.position).transform;
			_arrow.gameObject.SetActive(true);
		}

		private void DestroyArrowForVoxelCursor()
		{
			_arrow.DOKill();
			Object.Destroy(_arrow.gameObject);
		}
		
		protected override void Update()
		{
			// Skips frames before the arrow exists, and Unity's overloaded equality also treats
			// the arrow as null once it has been destroyed.
			if (_cursor == null || _arrow == null)
				return;

			// Follows the cursor's visibility, so the arrow hides whenever the cursor is inactive.
			_arrow.gameObject.SetActive(_cursor.isActive);
			_arrow.position = _cursor.position;
		}

		private void WaitVoxelBuild()
		{
			_voxelInteraction.VoxelBuild += OnVoxelBuild;
		}

		private void OnVoxelBuild(VoxelEventArgs obj)
		{
			// The build is counted before the comparison, so with a target of 3 the third build
			// goes on; a target of 0 or 1 finishes on the first build.
			if (++_amountBuildingVoxel < _targetAmountBuildingVoxel) 
				return;

			_voxelInteraction.VoxelBuild -= OnVoxelBuild;
			
			SetMovingPlace (false);
			
			StatisticsManager.SendEvent ("af_tutorial_8");
			
			DestroyArrowForVoxelCursor();
			
			Complete();

			// Undoes the turning off of free mode done in OnStart.
			_promptsManager.freeMode = true;
			_promptsManager.CurrentPrompt.completed = true;
			_promptsManager.ShowActualPrompt();
		}
		
		private void SetMovingPlace(bool isActive)
		{
			ShapeManager shapeManager = SingletonManager.Get<ShapeManager>();
			
			foreach (ShapeInstance shape in shapeManager.Shapes)
			{
				// Only type-3 shapes are changed. Ids 104 and 103 are moved to fixed world
				// positions and lose their colliders, and other type-3 shapes are only shown or
				// hidden.
				if (shape.typeId != 3)
					continue;
				
				shape.Container.SetActive(isActive);
				
				if (!isActive)
					continue;
				
				if (shape.id == 104)
				{
					shape.Container.transform.position = new Vector3(55.47f, 10.5f, 133.416f);
					shape.RemoveColliders();
				}
				else if (shape.id == 103)
				{
					shape.Container.transform.position = new Vector3(55.47f, 11.174f, 133.416f);
					shape.RemoveColliders();
				}
			}
		}
	}
}
