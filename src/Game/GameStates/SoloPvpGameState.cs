/*
 * Solo PvP variant that only fills supportedModes with its single mode value before the shared PvP
 * loading in the base OnDataLoaded runs.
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
	public class SoloPvpGameState : PvpGameState
	{
		public SoloPvpGameState()
		{
		}
		
		public override void OnDataLoaded()
		{
			supportedModes = new[] { 2 };
			base.OnDataLoaded();
		}
	}
}
