/*
 * Shows the player's main level and the progress toward the next one from
 * MultiplayerContentMap.ExpLevels, redrawing on both ExpUpdated and WearExpUpdated while enabled.
 * Subclasses may change only how the experience text is written.
 */
using EvriNex.Player;
using CraftyMultiplayerEngine;
using UnityEngine;

namespace Game.Gui
{
    public class LevelWidget : MonoBehaviour
    {
        public UILabel ExpValue;
        public UILabel LevelValue;
        public UIProgressBar ExpCurrent;
        public UIProgressBar ExpIncrement;

        MyPlayerManager _myPlayerManager;

        #region LIFECYCLES

        void OnEnable()
        {
            InitManagers();

            UpdateWidget();

            _myPlayerManager.model.ExpUpdated += UpdateWidget;
            _myPlayerManager.model.WearExpUpdated += UpdateWidget;
        }

        void OnDisable()
        {
            _myPlayerManager.model.ExpUpdated -= UpdateWidget;
            _myPlayerManager.model.WearExpUpdated -= UpdateWidget;
        }

        #endregion


        void InitManagers()
        {
            // Also called on every redraw, so the manager is fetched again each time.
            SingletonManager.Get(out _myPlayerManager);
        }

        void UpdateWidget()
        {
            // Defaults to a full, empty-text bar, which stays when there is no current or next level
            // or the span is zero.
            ExpCurrent.value = 1f;
            ExpIncrement.value = 1f;
            ExpValue.text = string.Empty;

            InitManagers();
            
            int currentLevel = _myPlayerManager.model.level;
            int currentExp = _myPlayerManager.model.ExpCurrent;

            ExpLevelsEntries currentLevelConfig;
            // A missing current level leaves currentLevelConfig null, so it is only read below
            // when it was found.
            MultiplayerContentMap.ExpLevels.TryGetValue(currentLevel, out currentLevelConfig);

            // LevelValue may be left unassigned.
            if (LevelValue != null)
                LevelValue.text = currentLevel.ToString();

            ExpLevelsEntries nextLevelConfig;
            // Keys here are level numbers; a level with no next entry keeps the full default bar.
            if (!MultiplayerContentMap.ExpLevels.TryGetValue(currentLevel + 1, out nextLevelConfig) || currentLevelConfig == null)
                return;

            float diffCurrentExp = currentExp - currentLevelConfig.exp;
            float diffExp        = nextLevelConfig.exp - currentLevelConfig.exp;

            if (Mathf.Approximately(diffExp, 0f))
                return;

            // Capped at 1 but not at 0; thresholds 100 and 300 with 250 exp give 0.75 and
            // "150/200".
            float progress = Mathf.Min(1f, diffCurrentExp / diffExp);

            ExpCurrent.value = progress;
            ExpIncrement.value = progress;

            UpdateExpValueText(diffCurrentExp, diffExp);
        }

        /// <summary>
        /// Writes both numbers into ExpValue as "gained/needed"; a subclass splits them over two
        /// labels.
        /// </summary>
        protected virtual void UpdateExpValueText(float diffCurrentExp, float diffExp)
        {
            ExpValue.text = diffCurrentExp + "/" + diffExp;
        }
    }
}
