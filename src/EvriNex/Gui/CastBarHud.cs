/*
 * Drives a cast progress bar. ShowCast shows or hides the bar widget; when it shows the bar, it
 * also resets progress and records the cast duration. A repeating 0.05-second UnityTimer calls
 * OnTimerTick, which advances elapsed time only while enabled_ is set. Each tick writes the ratio
 * of elapsed time to duration into the slider. Resubscribe hides the widget.
 */
using SolleTo.Utils;

using UnityEngine;

namespace EvriNex.Gui
{
	public class CastBarHud : HeadUpDisplay
	{
		CastBarWidgetHierarchy castBarWidgetHierarchy_;
		
		private bool enabled_;

		private float currentTime_;
		private float stopTime_;
	
		UnityTimer timer_;

		public CastBarHud()
		{
			castBarWidgetHierarchy_ = prefabsManager.InstantiateNGUIIn<CastBarWidgetHierarchy>("UICastBarWidget", nguiManager.UiRoot.CastBarContainer.gameObject);
			hudStateSwitcher.Register(HudState.Casting, castBarWidgetHierarchy_);
	
			timer_ = new UnityTimer(0.05f, true, true);
			timer_.repeat = true;
			timer_.Completeted += OnTimerTick;
		}

		public override void Resubscribe()
		{
			castBarWidgetHierarchy_.Widget.gameObject.SetActive(false);
		}

		public override void Dispose()
		{

		}
		
		public void ShowCast(bool enable, float time, string label)
		{
			castBarWidgetHierarchy_.Widget.gameObject.SetActive(enable);
			enabled_ = enable;
			if(enable)
			{
				castBarWidgetHierarchy_.Slider.value = 0.0f;
				stopTime_ = time;
				currentTime_ = 0.0f;
			}
		}
		
		void OnTimerTick()
		{
			if(enabled_)
			{
				// Adds the same 0.05 s as the timer's interval, so elapsed time follows real
				// ticks: for a cast time of 2.0, the slider reaches 1 after 40 ticks.
				currentTime_ += 0.05f;
				castBarWidgetHierarchy_.Slider.value = currentTime_ / stopTime_;
			}
		}
	}
}
