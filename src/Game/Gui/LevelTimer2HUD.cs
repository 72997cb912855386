/*
 * Shows the remaining level time in the shared top-center label while the game state is a level,
 * colouring it by how much of the time has passed. Resubscribe fetches the managers and reads the
 * game state. Each TimerUpdated event from the progress controller then recomputes the text and
 * colour, and Dispose detaches the handler. On the tutorial level the label is cleared instead.
 */
using SolleTo;
using SolleTo.GameStates;
using SolleTo.Utils;
using EvriNex;
using EvriNex.Gui;
using EvriNex.Infrastructure;
using UnityEngine;

namespace Game.Gui
{
  public class LevelTimer2HUD : HeadUpDisplay
  {
    private LevelProgressController levelProgressController_;
    private LevelsManager levelsManager_;
    private bool isLevel_;
    private NguiManager nguiManager_;

    public override void Resubscribe()
    {
      SingletonManager.TryGet(out nguiManager_);
      SingletonManager.TryGet(out levelsManager_);
      SingletonManager.TryGet(out levelProgressController_);

      if (levelProgressController_ != null)
      {
        // Removing the handler first keeps repeated Resubscribe calls from attaching it twice.
        levelProgressController_.TimerUpdated -= OnTimerUpdated;
        levelProgressController_.TimerUpdated += OnTimerUpdated;
      }

      GameState gameState;
      SingletonManager.Get(out gameState);
      isLevel_ = gameState.type == GameStateType.Level;
    }

    private void OnTimerUpdated()
    {
      if (!isLevel_ || nguiManager_ == null || levelsManager_.currentLevel == null || levelsManager_.currentLevelStatus == null)
      {
        return;
      }

      if (levelsManager_.currentLevel.Id == global::Content.ContentMap.GameConstants.TUTORIAL_LEVEL_ID)
      {
        nguiManager_.UiRoot.TopCenterLabel.text = string.Empty;
        return;
      }

      // Shows LoseTime minus the elapsed levelTime, so the counter runs down to zero at the lose
      // time.
      nguiManager_.UiRoot.TopCenterLabel.text = (levelsManager_.currentLevel.LoseTime - levelsManager_.currentLevelStatus.levelTime).ToTimerCounter();

      // Critical is checked before dangerous, so the later threshold wins: red with a restarted
      // scale pulse, otherwise yellow, otherwise white.
      if (levelsManager_.currentLevelStatus.levelTime >= levelsManager_.currentLevel.CriticalTime)
      {
        nguiManager_.UiRoot.TopCenterLabel.color = Color.red;
        nguiManager_.UiRoot.TopCenterTweenScale.ResetToBeginning();
        nguiManager_.UiRoot.TopCenterTweenScale.PlayForward();
      }
      else if (levelsManager_.currentLevelStatus.levelTime >= levelsManager_.currentLevel.DangerousTime)
      {
        nguiManager_.UiRoot.TopCenterLabel.color = Color.yellow;
      }
      else
      {
        nguiManager_.UiRoot.TopCenterLabel.color = Color.white;
      }
    }

    public override void Dispose()
    {
      if (levelProgressController_ != null)
      {
        levelProgressController_.TimerUpdated -= OnTimerUpdated;
      }
    }
  }
}
