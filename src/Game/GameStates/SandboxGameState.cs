/*
 * Sandbox variant of the PvP state: it lengthens the preload wait to 30, reports the load to
 * statistics and sets wear to true again on Dispose.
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
	public class SandboxGameState : PvpGameState
	{
		public SandboxGameState()
		{
		}

		public override void Init()
		{
			// Must be set before LoadIsland reads it; the base default is 10.
			preloadSceneDuration = 30f;
			base.Init();
			EvriNex.GameEngineDataStorage.useWear = false;
		}

		public override void OnDataLoaded()
		{
			supportedModes = new[] { 4 };
			base.OnDataLoaded();
		}
		
		public override void OnLogicLoaded()
		{
			StatisticsDataManager statisticsDataManager;
			SingletonManager.Get(out statisticsDataManager);
			statisticsDataManager.SandboxLoaded();
		}

		public override void Dispose()
		{
			base.Dispose();
			// Wear is set back to true for whichever state follows.
			EvriNex.GameEngineDataStorage.useWear = true;
		}
	}
}
