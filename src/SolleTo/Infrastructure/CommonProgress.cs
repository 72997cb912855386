/*
 * Collects progress from several tasks or progress sources, each wrapped in a fragment that maps
 * its own 0–1 progress onto a sub-range of the whole, and re-raises each fragment update as
 * overall progress and completion.
 */
using System;
namespace SolleTo.Infrastructure
{
	public class CommonProgress : IProgressable
	{
		public float Progress { get; private set; }

		public event EventHandler<ProgressEventArguments> Progressed;

		public event EventHandler<EventArgs> Completed;

		public CommonProgressFragment AddFragment(float from, float to, ITask task)
		{
			CommonProgressFragment commonProgressFragment = new CommonProgressFragment(from, to);
			// A task reports only completion, so its fragment jumps straight to full progress.
			task.Completed += delegate
			{
				commonProgressFragment.Progress = 1f;
			};
			commonProgressFragment.Progressed += HandleFragmentProgressUpdated;
			return commonProgressFragment;
		}

		public CommonProgressFragment AddFragment(float from, float to, IProgressable progressable)
		{
			CommonProgressFragment commonProgressFragment = new CommonProgressFragment(from, to);
			progressable.Progressed += delegate(object sender, ProgressEventArguments args)
			{
				// The text is copied before Progress because the Progress setter raises the event
				// carrying it; AddText is set afterwards, so listeners see it only on the next
				// update.
				commonProgressFragment.ProgressText = args.Text;
				commonProgressFragment.Progress = args.Progress;
				commonProgressFragment.ProgressAddText = args.AddText;
			};
			progressable.Completed += delegate
			{
				commonProgressFragment.Progress = 1f;
			};
			commonProgressFragment.Progressed += HandleFragmentProgressUpdated;
			return commonProgressFragment;
		}

		private void HandleFragmentProgressUpdated(object sender, ProgressEventArguments args)
		{
			// This is the fragment's mapped value, so range 0.5–1 at 0.4 gives 0.7; with several
			// fragments, the last one to report sets it.
			Progress = args.Progress;
			if (this.Progressed != null)
			{
				this.Progressed(this, args);
			}
			// The small tolerance absorbs float rounding just below 1.
			if (Progress + 0.0001f >= 1f && this.Completed != null)
			{
				this.Completed(this, new EventArgs());
			}
		}
	}
}
