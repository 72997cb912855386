/*
 * Plays a reload indicator on the aim using one reusable DOTween sequence built in the
 * constructor. In sequence time, the first second dims the aim and fills the foreground to 1. The
 * second second fades the reload sprite out and then hides it. PlayReload scales the sequence so
 * its first part lasts the given reload time, and it skips the effect when the current weapon slot
 * is a pistol. SetAim must be called before playback, because the callbacks use the sprites it
 * sets.
 */
#region

using System;
using EvriNex;
using EvriNex.Gui;
using DG.Tweening;

#endregion

namespace Game.Gui {
	sealed class ReloadAimView : IDisposable {
		UISprite _reloadAim;
		UISprite _reloadAimForeground;
		Sequence _reloadSequence;
		UISprite _aim;

		public ReloadAimView() {
			_reloadSequence = DOTween.Sequence();
			_reloadSequence.Pause();
			_reloadSequence.InsertCallback(0, () => {
				_aim.alpha = 0.5f;
				_reloadAim.gameObject.SetActive(true);
				_reloadAim.alpha = 1;
			});
			_reloadSequence.Insert(0, DOTween.To(() => _reloadAimForeground.fillAmount, a => _reloadAimForeground.fillAmount = a, 1, 1).SetEase(Ease.Linear));
			_reloadSequence.InsertCallback(1, () => {
				_aim.alpha = 1;
				// Back to normal speed, so the fade-out takes about one real second whatever the
				// reload time was.
				_reloadSequence.timeScale = 1;
			});
			_reloadSequence.Insert(1, DOTween.To(() => _reloadAim.alpha, a => _reloadAim.alpha = a, 0, 1).SetEase(Ease.Linear)).OnComplete(
				() => { _reloadAim.gameObject.SetActive(false); });
			// Auto-kill is off so the sequence survives completion and can be restarted for each
			// reload.
			_reloadSequence.SetAutoKill(false);
		}

		public void Dispose() {
			_reloadSequence.Kill();
			_reloadSequence = null;
		}

		public void SetAim(UISprite aim, UISprite reloadAim, UISprite reloadAimForeground) {
			_aim = aim;
			_reloadAim = reloadAim;
			_reloadAimForeground = reloadAimForeground;
		}

		public void PlayReload(float time) {
			if (_reloadSequence == null || IsPistol) {
				return;
			}
			// For example, a time of 2 gives a timeScale of 0.5, so the fill part lasts 2 seconds.
			_reloadSequence.timeScale = 1 / time;
			_reloadSequence.Restart();
		}

		bool IsPistol {
			get {
				IPlayerControlsHud hud;
				return GuiModuleHolder.TryGet(out hud) && hud is BattleHudProject && ((BattleHudProject)hud).CurrentWeaponSlot != null && ((BattleHudProject)hud).CurrentWeaponSlot.slotType == ArtikulSlotType.PISTOL;
			}
		}

		public void CompleteReload() {
			if (_reloadSequence == null) {
				return;
			}
			_reloadSequence.Complete();
		}

		public void HideReloadHUD() {
			if (_reloadAim != null) {
				_reloadAim.gameObject.SetActive(false);
			}
		}
	}
}
