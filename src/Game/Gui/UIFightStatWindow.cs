using System;
using EvriNex.Content;
using EvriNex.Infrastructure;
using EvriNex.Player;
using DG.Tweening;
using UnityEngine;

namespace Game.Gui
{   
	/// <summary>
	/// Window that picks a statistics process for the current game mode and shows its content.
	/// </summary>
	public sealed class UIFightStatWindow : EvriNex.GameWindow
	{
		private int _currentModeType;
		public IUIFightStatProcess currentUIFightStatProcess;

		public UIFightStatWindow()
			: base(false, false, false)
		{
			DontCloseOnBackPanelClick = false;

			_currentModeType = CraftyNetworkEngine.MultiPlayerDataStorage.gameMode;
			switch (_currentModeType)
			{
				// Only team deathmatch and capture points have a process (UIFightStatDeathMatchProcess shows no table: its
				// hierarchy holds two blocks and its UpdateTable nothing); any other mode leaves the
				// window without one, and ToggleWindow opens nothing.
				case CraftyNetworkEngine.GameModeTypes.TEAM_DEATHMATCH:
				case CraftyNetworkEngine.GameModeTypes.CAPTURE_POINTS:
					currentUIFightStatProcess = new UIFightStatTeamFightProcess();
					break;
				default:
					return;
			}

			// The process needs these services before Init, because Init instantiates the prefab
			// through them.
			currentUIFightStatProcess.nguiManager = nguiManager;
			SingletonManager.Get(out currentUIFightStatProcess.prefabsManager);
			SingletonManager.Get(out currentUIFightStatProcess.playersHolder);
			SingletonManager.Get(out currentUIFightStatProcess.myPlayerManager);

			currentUIFightStatProcess.Init(this);
			SetContent(currentUIFightStatProcess.Hierarchy);
		}

		public void ToggleWindow()
		{
			if (currentUIFightStatProcess == null)
				return;
			windowsManager.ToggleWindow(this);
		}

		public void SetTeamStats(TeamStats[] teamStats)
		{
			// Calls are dropped while no process is set.
			if (currentUIFightStatProcess == null)
				return;
			currentUIFightStatProcess.SetTeamStats(teamStats);
		}

		public void UpdateTable()
		{
			if (currentUIFightStatProcess == null)
				return;
			currentUIFightStatProcess.UpdateTable();
		}
	}
}
