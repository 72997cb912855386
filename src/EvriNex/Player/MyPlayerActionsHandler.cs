using System;

namespace EvriNex.Player
{
    /// <summary>
    /// What the local player does with the item in hand: the current action (0 none, 1 hit,
    /// 2 dig, ...), contacts with what it hits, aim narrowing and reloads.
    /// </summary>
    public class MyPlayerActionsHandler
    {
        public event Action<int> ActionChanged;
        public event Action ContactHappened;
        // attacking, progress, time
        public event Action<bool, float, float> ReductionAimStateChanged;
        // asked before a reload: whether the clip may be reloaded
        public event Func<bool> IsPossibleReload;
        public event Action ReloadingComplete;

        private readonly MyPlayerStatsModel model_;

        public MyPlayerActionsHandler(MyPlayerStatsModel model)
        {
            model_ = model;
        }

        public void SetAction(int action)
        {
            if (model_.action == action)
                return;
            model_.action = action;
            if (ActionChanged != null)
                ActionChanged(action);
        }

        public void Contact()
        {
            if (ContactHappened != null)
                ContactHappened();
        }

        public void SetReductionAim(bool isAttacking, float progress, float time)
        {
            if (ReductionAimStateChanged != null)
                ReductionAimStateChanged(isAttacking, progress, time);
        }

        /// <summary>
        /// Whether a reload may start: nobody objects (the HUD may switch weapons instead).
        /// </summary>
        public bool CanReload()
        {
            return IsPossibleReload == null || IsPossibleReload();
        }

        public void CompleteReload()
        {
            if (ReloadingComplete != null)
                ReloadingComplete();
        }
    }
}
