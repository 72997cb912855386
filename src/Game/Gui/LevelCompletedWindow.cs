using Content;
using EvriNex;
using SolleTo.Infrastructure;
using SolleTo.Utils;

namespace Game.Gui
{
    /// <summary>
    /// The result of a finished solo level: its stars, the time (a star when within the level's
    /// two-star time), the secret chest (a star when found), and buttons to play it again, go on
    /// to the next level (shown when there is one) or go back to the lobby.
    /// </summary>
    public class LevelCompletedWindow : GameWindow
    {
        private readonly LevelCompletedWindowHierarchy hierarchy_;
        private readonly LevelsManager levelsManager_;

        public LevelCompletedWindow()
            : base(true, false)
        {
            SingletonManager.Get(out levelsManager_);
            DontCloseOnBackPanelClick = true;
            hierarchy_ = prefabsManager.InstantiateNGUIIn<LevelCompletedWindowHierarchy>(PrefabNamesNGUI.UILevelCompletedWindow, Conteiner);
            ButtonSet.Up(hierarchy_.restartButton, () => Leave(levelsManager_.RestartLevel), ButtonSetGroup.InWindow);
            ButtonSet.Up(hierarchy_.finishButton, () => Leave(levelsManager_.QuitLevel), ButtonSetGroup.InWindow);
            ButtonSet.Up(hierarchy_.nextButton, () => Leave(levelsManager_.GoNextLevel), ButtonSetGroup.InWindow);
            SetContent(hierarchy_.transform);
            ViewChanged += HandleViewChanged;
        }

        /// <summary>
        /// The window closes before the level's next state loads.
        /// </summary>
        private void Leave(System.Action action)
        {
            windowsManager.ToggleWindow(this);
            action();
        }

        private void HandleViewChanged(object sender, BoolEventArguments e)
        {
            if (!Visible)
            {
                return;
            }
            Level level = levelsManager_.currentLevel;
            LevelStatus status = levelsManager_.currentLevelStatus;
            hierarchy_.title.text = level.Title;
            hierarchy_.actualTimeLabel.text = status.levelTime.ToTimerCounter();
            for (int i = 0; i < hierarchy_.stars.Length; i++)
            {
                hierarchy_.stars[i].gameObject.SetActive(i < status.stars);
            }
            hierarchy_.timeStar.gameObject.SetActive(status.levelTime <= level.Star2Time);
            hierarchy_.secretStar.gameObject.SetActive(level.SecretChest.isTaken);
            hierarchy_.nextButton.gameObject.SetActive(levelsManager_.nextLevel != null);
            hierarchy_.buttonsGrid.Reposition();
        }
    }
}
