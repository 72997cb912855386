/*
 * Shows the level's remaining time on the shared top-center label. A repeating one-second
 * UnityTimer starts once TimeManager has a nonzero end timestamp. That is checked in the
 * constructor and again each time OnEndTimeReceived fires. Dispose removes both handlers and stops
 * the timer.
 */
using System;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using UnityEngine;

namespace EvriNex.Gui
{
	public class LevelTimerHUD: HeadUpDisplay
	{
		UnityTimer timer_;
		TimeManager timeManager_;
		/// <summary>
		/// Threshold in seconds: at this many seconds left or fewer, the label turns red and
		/// pulses.
		/// </summary>
		int critTime = 30;

		public LevelTimerHUD()
		{
			SingletonManager.Get(out timeManager_);
			timeManager_.OnEndTimeReceived += HandleEndTimeReceived;
			timer_ = new UnityTimer(1.0f, false, false);
			timer_.repeat = true;
			timer_.Completeted += HandleTimer;
			TryStartTimer();

			hudStateSwitcher.Register(HudState.LevelTimer, nguiManager.UiRoot.TopCenterLabel);
		}

		public override void Dispose()
		{
			timeManager_.OnEndTimeReceived -= HandleEndTimeReceived;
			timer_.Completeted -= HandleTimer;
			timer_.Stop();
			timer_ = null;
		}

		void HandleEndTimeReceived(object sender, EventArgs e)
		{
			TryStartTimer();
		}

		void TryStartTimer()
		{
			// Zero means no end time has arrived yet, so the timer waits for OnEndTimeReceived.
			if(timeManager_.EndTimestamp != 0)
			{
				timer_.Start();
			}
		}

		void HandleTimer()
		{
			nguiManager.UiRoot.TopCenterLabel.text = TimeUtils.GetTimeLeft(timeManager_.CurrentTimestamp, timeManager_.EndTimestamp);
			int timeLeft = TimeUtils.GetSecondsLeft(timeManager_.CurrentTimestamp, timeManager_.EndTimestamp);
			if(timeLeft <= critTime)
			{
				nguiManager.UiRoot.TopCenterLabel.color = Color.red;
				// Resetting before PlayForward restarts the scale pulse on every one-second tick
				// in the critical period.
				nguiManager.UiRoot.TopCenterTweenScale.ResetToBeginning();
				nguiManager.UiRoot.TopCenterTweenScale.PlayForward();
			}
			else
			{
				nguiManager.UiRoot.TopCenterLabel.color = Color.white;
			}
		}
	}
}
