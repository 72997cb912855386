/*
 * PvP state for the hide-and-seek mode: it registers its mode before the base data handler, and if
 * a raycast manager exists it sets that manager's distance to the hide interaction distance.
 */
using CraftyVoxelEngine;

namespace Game.GameStates
{
	public class HideNSeekGameState : PvpGameState
	{
		public HideNSeekGameState()
		{
		}
		
		public override void OnDataLoaded()
		{
			supportedModes = new [] { CraftyNetworkEngine.GameModeTypes.HIDE_N_SEEK };
			
			base.OnDataLoaded();
		}
		
		public override void OnLogicLoaded()
		{
			SingletonManager.TryGet(out RaycastManager raycastManager);
			if (raycastManager != null)
			{
				raycastManager.distance = global::Content.ContentMap.ProjectSettings.interactionDistanceHide;
			}
		}
	}
}
