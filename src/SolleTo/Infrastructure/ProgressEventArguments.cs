using System;

namespace SolleTo.Infrastructure
{
    /// <summary>
    /// Progress from 0 to 1, with the text to show and an extra line (e.g. the amount downloaded).
    /// </summary>
    public class ProgressEventArguments : EventArgs
    {
        public float Progress { get; private set; }
        public string Text { get; private set; }
        public string AddText { get; private set; }

        public ProgressEventArguments(float progress, string text = null, string addText = null)
        {
            Progress = progress;
            Text = text;
            AddText = addText;
        }
    }
}
