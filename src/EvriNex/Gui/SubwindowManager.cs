using System.Collections.Generic;

namespace EvriNex.Gui
{
    /// <summary>
    /// The pages of a tabbed window by id: one is shown at a time, the current one (the first
    /// added until another is shown), which comes back when the window opens again.
    /// </summary>
    public class SubwindowManager
    {
        private readonly Dictionary<int, GameSubwindow> subwindows_ = new Dictionary<int, GameSubwindow>();

        public int CurrentSubwindowId { get; private set; }

        public void Add(int id, GameSubwindow subwindow)
        {
            if (subwindows_.Count == 0)
            {
                CurrentSubwindowId = id;
            }
            subwindows_[id] = subwindow;
            subwindow.SetVisible(false);
        }

        public void ShowSubwindow(int id)
        {
            CurrentSubwindowId = id;
            ShowCurrentSubwindow();
        }

        public void ShowCurrentSubwindow()
        {
            foreach (KeyValuePair<int, GameSubwindow> pair in subwindows_)
            {
                if (pair.Key != CurrentSubwindowId && pair.Value.Visible)
                {
                    pair.Value.SetVisible(false);
                }
            }
            GameSubwindow current;
            if (subwindows_.TryGetValue(CurrentSubwindowId, out current) && !current.Visible)
            {
                current.SetVisible(true);
            }
        }

        public void HideAllSubwindows()
        {
            foreach (GameSubwindow subwindow in subwindows_.Values)
            {
                if (subwindow.Visible)
                {
                    subwindow.SetVisible(false);
                }
            }
        }
    }
}
