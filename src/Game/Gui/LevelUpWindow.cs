/*
 * The hierarchy exists only while the window is visible. On show, HandleViewChanged instantiates
 * it under the UI root and hooks its close trigger; on hide, it clears the rewards, unhooks,
 * destroys the object and nulls hierarchy_. SetLevelInfo plays the level-up sound, writes the
 * levels, adds any bonus items and unpacks the rewards. It then passes the old and new level
 * entries to the health bar. The close trigger toggles the window.
 */
using Content;
using EvriNex;
using EvriNex.Content;
using RemoteData.Lua;
using SolleTo.Infrastructure;
using SolleTo.Sounds;

namespace Game.Gui
{
    /// <summary>
    /// The wear level-up window: old and new wear level, the rewards unpacked and the health
    /// gained. Its content is built each time it is shown and destroyed when it is hidden, so
    /// SetLevelInfo is called after it is shown.
    /// </summary>
    public class LevelUpWindow : GameWindow
    {
        private LevelUpWindowHierarchy hierarchy_;

        public LevelUpWindow()
            : base(false, false, true)
        {
            ViewChanged += HandleViewChanged;
        }

        public void SetLevelInfo(WearLevelupMessage message, int levelBefore)
        {
            int level = message.wearExpLevelUpdate.level;
            SoundProvider.PlaySingleSound2D(GameEngineContentMap.SoundSettings.levelUpSound);
            hierarchy_.NewLevelLabel.text = level.ToString();
            hierarchy_.OldLevelLabel.text = levelBefore.ToString();
            hierarchy_.SmallStarLabel.text = level.ToString();
            if (message.bonusItems != null)
            {
                // With null bonusItems nothing is added, but Unpack still runs on whatever the
                // container already holds.
                hierarchy_.RewardsContainer.AddBonusItems(message.bonusItems);
            }
            hierarchy_.RewardsContainer.Unpack();

            WearExpLevelsEntries oldEntry;
            WearExpLevelsEntries newEntry;
            // A level missing from WearExpLevels leaves its entry null, and the health bar
            // receives it as is.
            ContentMap.WearExpLevels.TryGetValue(levelBefore, out oldEntry);
            ContentMap.WearExpLevels.TryGetValue(level, out newEntry);
            hierarchy_.HealthBarController.Init(oldEntry, newEntry);
        }

        private void HandleViewChanged(object sender, BoolEventArguments e)
        {
            if (Visible)
            {
                hierarchy_ = prefabsManager.InstantiateNGUIIn<LevelUpWindowHierarchy>(PrefabNamesNGUI.UILevelupWindow, nguiManager.UiRoot.gameObject);
                SetContent(hierarchy_.transform, false, true, false, false, false);
                hierarchy_.OnCloseTrigger += HandleCloseTrigger;
            }
            else
            {
                hierarchy_.RewardsContainer.Clear();
                hierarchy_.OnCloseTrigger -= HandleCloseTrigger;
                UnityEngine.Object.Destroy(hierarchy_.gameObject);
                hierarchy_ = null;
            }
        }

        private void HandleCloseTrigger()
        {
            windowsManager.ToggleWindow(this);
        }
    }
}
