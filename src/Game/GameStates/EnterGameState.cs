/*
 * Entry state that shows the splash and reports loading progress. It then sets the time-unit
 * letters, fills in the player data and picks the next state: the tutorial level when the tutorial
 * is enabled, not yet completed and its level exists, otherwise the lobby.
 */
using static Content.ContentMap;
using SolleTo;
using SolleTo.GameStates;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using EvriNex.Splashes;
using Game.Statistics;

namespace Game.GameStates
{
	public class EnterGameState : GameState
	{
		private LevelsManager levelsManager_;
		private PlayerDataManager playerDataManager_;
		private LoadingProgressStatistics loadingStatistics_;
		
		public EnterGameState()
		{
		}

		public override void Init()
		{
			SingletonManager.Get(out playerDataManager_);
			SingletonManager.Get(out levelsManager_);
			SingletonManager.Get(out loadingStatistics_);
		}

		public override void OnDataLoaded()
		{
			SingletonManager.Get<SplashScreenLogic>().ShowSplashScreen();
			loadingStatistics_.Report(LoadingProgressEventId.ENTER_INIT, false);
		}
		
		public override void OnLogicLoaded()
		{
			loadingStatistics_.Report(LoadingProgressEventId.ENTER_LOGIC_LOADED, true);
			
			TimeUtils.SetLetters(Localisations.Get("UI_Time_D"), Localisations.Get("UI_Time_H"), Localisations.Get("UI_Time_M"), Localisations.Get("UI_Time_S"));
			
			PlayerDataSaver dataSaver = SingletonManager.Get<PlayerDataSaver>();
			dataSaver.FillData();
			
			int tutorialLevelId = GameConstants.TUTORIAL_LEVEL_ID;
			bool isTutorialEnabled = GameConstants.TUTORIAL_ENABLED == 1;
			// TryGetValue writes the tutorial level into levelsManager_.currentLevel, which
			// LevelGameState reads when it loads. Because && short-circuits, the lookup runs only
			// when the first two checks pass.
			if (!playerDataManager_.IsTutorialCompleted && isTutorialEnabled && levelsManager_.levels.TryGetValue(tutorialLevelId, out levelsManager_.currentLevel))
			{
				//если доступно обучение и не пройдено
				UnityEvent.OnNextUpdate(() =>
				{
					LoadGameState(GameStateType.Level);
				});
			}
			else
			{
				UnityEvent.OnNextUpdate(() => 
				{
					LoadGameState(GameStateType.Lobby);
				});
			}
		}

		private void LoadGameState(int state)
		{
			GameStatesManager.LoadGameStateAsync(state);
		}
	}
}
