/*
 * Maps a source's local 0–1 progress into the range from–to of a combined progress and raises
 * events each time that progress is set.
 */
using System;
namespace SolleTo.Infrastructure
{
	public class CommonProgressFragment : IProgressable
	{
		public float from;

		public float to;

		private float progress_;

		public event EventHandler<EventArgs> Completed;

		public event EventHandler<ProgressEventArguments> Progressed;

		public float CommonProgress
		{
			get
			{
				// For example, from 0.2, to 0.6 and progress 0.5 gives 0.2 + 0.4 × 0.5 = 0.4.
				return from + Fragment * progress_;
			}
		}

		public float Fragment
		{
			get
			{
				return to - from;
			}
		}

		public float Progress
		{
			get
			{
				return progress_;
			}
			set
			{
				progress_ = value;
				if (this.Progressed != null)
				{
					this.Progressed(this, new ProgressEventArguments(CommonProgress, ProgressText, ProgressAddText));
				}
				// The comparison is exact, so only a value of exactly 1 raises Completed.
				if (progress_ == 1f && this.Completed != null)
				{
					this.Completed(this, new EventArgs());
				}
			}
		}

		public string ProgressText { get; internal set; }
		public string ProgressAddText { get; internal set; }

		public CommonProgressFragment(float from = 0f, float to = 1f)
		{
			this.from = from;
			this.to = to;
		}
	}
}
