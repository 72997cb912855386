/*
 * PvP state for the capture-points mode: it sets its supported mode before the base data handler
 * runs and prepares the capture points before the base logic handler.
 */
namespace Game.GameStates
{
	public class CapturePointGameState : PvpGameState
	{
		public CapturePointGameState()
		{
		}

		public override void OnDataLoaded()
		{
			supportedModes = new [] { CraftyNetworkEngine.GameModeTypes.CAPTURE_POINTS };
			
			base.OnDataLoaded();
		}
		
		public override void OnLogicLoaded()
		{
			CapturePointsController capturePointsController;
			SingletonManager.Get(out capturePointsController);
			capturePointsController.InitPoints();
			
			base.OnLogicLoaded();
		}
	}
}
