/*
 * Chooses which splash screen to show while the game switches state. It listens for transition
 * starts from the state switcher and shows the island's screen for the network data,
 * authentication and sync states, or the default screen for any other state. Init adds the
 * subscription and Dispose removes it, so the two calls must be paired.
 */
using System.IO;
using static Content.ContentMap;

namespace EvriNex.Splashes
{
	public class IndianaSplashScreenLogic : SplashScreenLogic
	{
		private int gameState_;

		private string PicturePath(string picture)
		{
			return Path.Combine(GameConstants.PROJECT_PICTURES_CONTENT_PATH, picture);
		}

		public override void Init()
		{
			base.Init();

			SolleTo.GameStates.GameStateSwitcher.TransitionStarted += HandleTransitionStarted;
		}

		public override void OnDataLoaded()
		{
		}

		public override void ShowSplashScreen()
		{
			ShowSplashScreen(0);
		}

		public void ShowSplashScreen(int nextGameState)
		{
			// A zero or negative state always falls back to the default screen, and the
			// parameterless override passes 0.
			if(nextGameState <= 0)
			{
				splashManager_.ShowDefaultScreen();
				return;
			}
			
			switch(nextGameState)
			{
				case CraftyNetworkEngine.NetworkGameStates.NetworkData:
				case CraftyNetworkEngine.NetworkGameStates.Authentication:
				case CraftyNetworkEngine.NetworkGameStates.Sync:
					splashManager_.ShowScreen(0, CraftyNetworkEngine.MultiPlayerDataStorage.islandId);
					break;

				default:
					splashManager_.ShowDefaultScreen();
					break;
			}
		}

		public override void HideSplashScreen()
		{
			splashManager_.HideScreen();
		}

		public override void Dispose()
		{
			base.Dispose();
			
			SolleTo.GameStates.GameStateSwitcher.TransitionStarted -= HandleTransitionStarted;
		}

		private void HandleTransitionStarted(int nextGameState)
		{
			ShowSplashScreen(nextGameState);
		}
	}
}
