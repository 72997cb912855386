/*
 * The hierarchy is built once. Each time the window becomes visible, it refills from
 * levelsManager's current level, and it does nothing when hidden or when no level is chosen. The
 * start button closes the window through the window manager before starting the level.
 */
using Content;
using EvriNex;
using SolleTo.Infrastructure;
using SolleTo.Utils;

namespace Game.Gui
{
    /// <summary>
    /// The window of the solo level chosen on the island (LevelsManager.currentLevel): its title,
    /// task, best time and stars, and the start button with the energy a start costs.
    /// </summary>
    public class LevelWindow : GameWindow
    {
        private readonly LevelWindowHierarchy hierarchy_;
        private readonly LevelsManager levelsManager_;

        public LevelWindow()
            : base(true, true)
        {
            SingletonManager.Get(out levelsManager_);
            hierarchy_ = prefabsManager.InstantiateNGUIIn<LevelWindowHierarchy>(PrefabNamesNGUI.UILevelWindow, Conteiner);
            ButtonSet.Up(hierarchy_.startButton, HandleStart, ButtonSetGroup.InWindow);
            SetContent(hierarchy_.transform);
            ViewChanged += HandleViewChanged;
        }

        private void HandleStart()
        {
            windowsManager.ToggleWindow(this);
            levelsManager_.StartLevelInitial();
        }

        private void HandleViewChanged(object sender, BoolEventArguments e)
        {
            Level level = levelsManager_.currentLevel;
            if (!Visible || level == null)
            {
                return;
            }
            hierarchy_.title.text = level.Title;
            hierarchy_.description.text = level.TaskDescription;
            // The best time appears only for a completed level; otherwise the label is blanked so
            // a previous level's time does not remain.
            hierarchy_.bestTime.text = level.Status.isCompleted ? level.Status.levelTime.ToTimerCounter() : string.Empty;
            hierarchy_.startButtonLabel.text = level.EnergyCost.ToString();
            // Star i shows when i is below the earned count. Example: 2 stars out of 3 shows
            // indices 0 and 1 and hides index 2.
            for (int i = 0; i < hierarchy_.stars.Length; i++)
            {
                hierarchy_.stars[i].gameObject.SetActive(i < level.Status.stars);
            }
        }
    }
}
