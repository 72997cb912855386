/*
 * Drives a fill-based aim overlay. When ReductionAimStateChanged reports activity, the main aim
 * drops to half alpha, and the overlay's foreground fill is tweened linearly from progress to 1
 * when attacking or to 0 otherwise over the given time; afterwards the aim returns to full alpha
 * and the overlay is hidden. SetAim must supply the sprites before any state change.
 */
#region

using System;
using EvriNex.Gui;
using DG.Tweening;

#endregion

namespace Game.Gui {
	sealed class ReductionAimView : IDisposable {
		UISprite _aim;
		UISprite _reductionAim;
		UISprite _reductionAimForeground;
		Tween _reductionTween;

		public ReductionAimView() {
		}

		public void Dispose() {
			if (_reductionTween == null) {
				return;
			}
			TweenExtensions.Kill(_reductionTween);
			_reductionTween = null;
		}

		public void SetAim(UISprite aim, UISprite reductionAim, UISprite reductionAimForeground) {
			_aim = aim;
			_reductionAim = reductionAim;
			_reductionAimForeground = reductionAimForeground;
		}

		public void ReductionAimStateChanged(bool isAttacking, float progress, float time) {
			var startFactor = isAttacking ? 1f : 0;
			var endFactor = progress;
			// All-zero input means there is nothing to show, so the aim is restored and the
			// overlay hidden at once.
			if (endFactor == 0 && startFactor == 0 && time == 0) {
				_aim.alpha = 1;
				_reductionAim.gameObject.SetActive(false);
				return;
			}
			_aim.alpha = 0.5f;
			_reductionAim.gameObject.SetActive(true);
			if (_reductionTween != null) {
				TweenExtensions.Kill(_reductionTween);
			}
			// For example, attacking with progress 0.3 and time 2 tweens the fill from 0.3 to 1
			// over 2 seconds.
			_reductionTween = DOTween.To(value => { _reductionAimForeground.fillAmount = value; }, endFactor, startFactor, time).SetEase(Ease.Linear)
									.OnComplete(() => {
										_aim.alpha = 1;
										_reductionAim.gameObject.SetActive(false);
									});
		}

		public void CompleteReduction() {
			if (_reductionTween == null) {
				return;
			}
			// Jumping to the end runs the completion callback, which restores the aim.
			_reductionTween.Complete();
		}
	}
}
