/*
 * Team PvP variant: it sets its own mode value before the shared loading and clears capture points
 * when logic loads.
 */
using Content;
using SolleTo.Content;
using SolleTo.Infrastructure;
using SolleTo.Sounds;
using EvriNex.Gui;
using EvriNex.Infrastructure;
using EvriNex.ShapeEngine;
using EvriNex.Player;
using EvriNex.Managers;
using CraftyMultiplayerEngine;
using CraftyNetworkEngine;
using RemoteData.Chat;
using Game.Server;
using CraftyNetworkEngine.Chat;
using CraftyNetworkEngine.Sockets;
using CraftyVoxelEngine;

namespace Game.GameStates
{
	public class TeamPvpGameState : PvpGameState
	{
		public TeamPvpGameState()
		{
		}
		
		public override void OnDataLoaded()
		{
			supportedModes = new[] { 3 };
			base.OnDataLoaded();
		}

		public override void OnLogicLoaded()
		{
			CapturePointsController capturePointsController;
			SingletonManager.Get(out capturePointsController);
			// Capture points are cleared through the CapturePointsController singleton before the
			// base logic-load handling runs.
			capturePointsController.ClearPoints();
			
			base.OnLogicLoaded();
		}
	}
}
