/*
 * Drives the in-fight crosshair: its color, size and pulse follow what the player looks at, and
 * helper views show weapon spread, hit flashes, attack reduction and reload progress. The
 * constructor builds the prefab, records the aim's default width, hands the aim widgets to the
 * three helper views and prepares a reusable pulse tween. Resubscribe hooks the player, combat and
 * HUD broadcaster events, unsubscribing first. Dispose unsubscribes and releases the helper views.
 * The aim's alpha is shared state that the scope check, the color changes and the distance label
 * all write.
 */
using System;
using SolleTo.Infrastructure;
using EvriNex.Content;
using EvriNex.Models;
using EvriNex.Player;
using EvriNex.Gui;
using EvriNex.Managers;
using CraftyNetworkEngine;
using DG.Tweening;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Game.Gui
{
	public class CrosshairHUDProject : HeadUpDisplay
	{
		#region Fields

		#region Private Fields

		private CrosshairHierarchyProject crossHair_;
		private GameEngineHudBroadcaster hudBroadcaster_;
		private SlotManager slotManager_;
		private MyPlayerManager _myPlayerManager;
		private CombatInteraction _combatInteraction;
		/// <summary>
		/// Size tween of the current look state; killed when the state changes so two tweens never
		/// write width and height at once.
		/// </summary>
		private Sequence crossHairTween_;
		private Sequence crossHairColorTween;
		private Tweener crossHairScaleTween_;
		/// <summary>
		/// Last look state; color, size and pulse change only when a different state arrives.
		/// </summary>
		private LookingAt currentlookingAtState_;
		/// <summary>
		/// Aim width at construction; the target sizes in Interactive are computed from it.
		/// </summary>
		private int crosshairDefaultSize_;
		private ArtikulsEntries _selectedArtikul;
		private bool _isWeaponAiming;
		/// <summary>
		/// Newest requested color, reapplied when a color sequence completes.
		/// </summary>
		private Color lastColor;

		private SpreadAimView _spreadAim = new SpreadAimView();
		private ReductionAimView _reductionAim = new ReductionAimView();
		private ReloadAimView _reloadAim = new ReloadAimView();

		private Color enemyColor = Color.red;
		private Color teamColor = Color.green;
		private Color neutralColor = Color.white;

		#endregion
		
		#endregion

		#region Constructors

		public CrosshairHUDProject()
		{
			crossHair_ = prefabsManager.InstantiateNGUIIn<CrosshairHierarchyProject>("UICrossHairProject", nguiManager.UiRoot.gameObject);
			crossHair_.tweenScale.enabled = false;
			crossHair_.panel.depth = 10;
			crosshairDefaultSize_ = crossHair_.aim.width;
			
			_spreadAim.SetAim(crossHair_.aim.transform, crossHair_.aimDamage);
			_reductionAim.SetAim(crossHair_.aim, crossHair_.reductionAim, crossHair_.reductionAimForeground);
			_reloadAim.SetAim(crossHair_.aim, crossHair_.reloadAim, crossHair_.reloadAimForeground);
			// Pulses between scale 1 and 1.2 every 0.5, looping forever back and forth; the getter
			// always returns one, and auto-kill is off so Interactive can Restart and Pause the
			// same tween.
			crossHairScaleTween_ = DOTween.To(() => Vector3.one, s => crossHair_.aim.transform.localScale = s, Vector3.one * 1.2f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutQuad).SetAutoKill(false);
			hudStateSwitcher.Register((int)GameSettings.HudContext.FightMode, crossHair_.aim);
		}

		#endregion

		#region Public Methods

		public override void Resubscribe()
		{
			// Shows the crosshair and removes handlers before adding them, so repeated calls do
			// not stack subscriptions.
			crossHair_.gameObject.SetActive(true);
			Unsubscribe();
			Subscribe();
		}

		public override void Dispose()
		{
			Unsubscribe();
			_spreadAim.Dispose();
			_reloadAim.Dispose();
			_reductionAim.Dispose();
		}

		#endregion

		#region Private Methods

		private void Subscribe()
		{
			SingletonManager.Get(out slotManager_);
			SingletonManager.Get(out hudBroadcaster_);
			// Combat interaction is optional, fetched with TryGet, and its hit events are hooked
			// only if it exists.
			SingletonManager.TryGet(out _combatInteraction);
			
			if (SingletonManager.TryGet(out _myPlayerManager))
			{
				_myPlayerManager.entity.Controller.ActionsHandler.ReductionAimStateChanged += OnReductionAimStateChanged;
				// A player who is already dead gets the death cleanup at once rather than waiting
				// for OnMyPlayerDied.
				if (_myPlayerManager.model != null && _myPlayerManager.model.IsDead)
				{
					HandleMyPlayerDied();
				}
			}

			if (_combatInteraction != null)
			{
				_combatInteraction.MyPlayerHitEnemy += HandlerMyPlayerHitEnemy;
				_combatInteraction.MyPlayerProjectileHit += HandleProjectileHit;
			}
			hudBroadcaster_.OnLookAtInteractive += HandlerLookAtInteractive;
			hudBroadcaster_.OnActiveSlotChanged += HandlerActiveSlotChanged;
			hudBroadcaster_.OnSetSpreadAimCoeff += HandlerSetSpreadAimCoeff;
			hudBroadcaster_.OnZoomScopeChanged += HandlerZoomScopeChanged;
			hudBroadcaster_.OnPlayReload += HandlerPlayReload;
			hudBroadcaster_.OnMyPlayerDied += HandleMyPlayerDied;
		}

		/// <summary>
		/// Every field is null-checked, so this also runs on the first Resubscribe, before anything
		/// was fetched.
		/// </summary>
		private void Unsubscribe()
		{
			if (_myPlayerManager != null)
			{
				_myPlayerManager.entity.Controller.ActionsHandler.ReductionAimStateChanged -= OnReductionAimStateChanged;
			}
			if (_combatInteraction != null)
			{
				_combatInteraction.MyPlayerHitEnemy -= HandlerMyPlayerHitEnemy;
				_combatInteraction.MyPlayerProjectileHit -= HandleProjectileHit;
			}
			if (hudBroadcaster_ != null)
			{
				hudBroadcaster_.OnLookAtInteractive -= HandlerLookAtInteractive;
				hudBroadcaster_.OnActiveSlotChanged -= HandlerActiveSlotChanged;
				hudBroadcaster_.OnSetSpreadAimCoeff -= HandlerSetSpreadAimCoeff;
				hudBroadcaster_.OnZoomScopeChanged -= HandlerZoomScopeChanged;
				hudBroadcaster_.OnPlayReload -= HandlerPlayReload;
				hudBroadcaster_.OnMyPlayerDied -= HandleMyPlayerDied;
			}
		}

		private void HandlerZoomScopeChanged(BoolEventArguments obj)
		{
			// The player manager may not exist yet; it is looked up lazily and the update is
			// skipped until it does.
			if (_myPlayerManager == null)
			{
				SingletonManager.TryGet(out _myPlayerManager);
			}

			if (_myPlayerManager == null)
			{
				return;
			}
			
			float alphaValue = 1;
			Color crosshairColor = crossHair_.aim.color;
			bool isAimingState = _myPlayerManager.model.isAimingState;
			// Alpha 0 hides the crosshair only while aiming with a weapon that uses aiming and has
			// crosshair_zoom 0; otherwise alpha returns to 1. _selectedArtikul is read only once
			// _isWeaponAiming is true, and both are set together.
			if (isAimingState && _isWeaponAiming && _selectedArtikul.crosshair_zoom == 0)
			{
				alphaValue = 0;
			}

			crosshairColor = new Color(crosshairColor.r, crosshairColor.g, crosshairColor.b, alphaValue);
			// Applied instantly, keeping the current RGB.
			ChangeCrosshairColor(crosshairColor, 0.0f, true);
		}

		private void HandlerSetSpreadAimCoeff(float coeff)
		{
			_spreadAim.OnSetSpreadAimCoeff(coeff);
		}
		
		private void HandlerLookAtInteractive(LookAtEventArgs lookingData)
		{
			// Never instant; the distance and player model feed the distance label.
			Interactive(lookingData.LookingAt, lookingData.LookingAtPlayerModel, lookingData.LookAtDistance, false);
		}

		private void HandleMyPlayerDied()
		{
			_reloadAim.CompleteReload();
			_reductionAim.CompleteReduction();
			_reloadAim.HideReloadHUD();
		}

		private void HandlerActiveSlotChanged(int artikulSlotType, ArtikulsEntries artikul)
		{
			_selectedArtikul = artikul;
			_isWeaponAiming = _selectedArtikul.is_weapon_aiming != 0;

			// Rechecks the scope transparency for the new weapon; the argument is not read.
			HandlerZoomScopeChanged(null);
			SetCursorSprite(_selectedArtikul);

			// Spread limits come from the new weapon and the slot currently selected in the slot
			// manager.
			_spreadAim.SetWeapon(_selectedArtikul, slotManager_.SelectedSlot);
			_reloadAim.CompleteReload();
		}

		private void HandlerMyPlayerHitEnemy(System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<PlayerStatsModel, bool>> enemy, bool sniperMode, bool isMeleeAttack)
		{
			_spreadAim.SetAimDamage();
		}

		private void HandleProjectileHit(ProjectileHitCommandArgs obj)
		{
			_spreadAim.SetAimDamage();
		}

		private void Interactive(LookingAt lookingAt, bool instant = false)
		{
			Interactive(lookingAt, null, 0.0f, instant);
		}

		/// <summary>
		/// The distance label is updated on every call; color, size and pulse change only when the
		/// look state differs from the last one.
		/// </summary>
		private void Interactive(LookingAt lookingAt, PlayerStatsModel playerStatsModel, float distance, bool instant)
		{
			if (crossHair_ == null)
			{
				return;
			}

			UpdateDistanceToEnemyText(lookingAt, playerStatsModel, distance);

			if (currentlookingAtState_ == lookingAt)
			{
				return;
			}
			currentlookingAtState_ = lookingAt;
			
			if (crossHairTween_ != null)
			{
				crossHairTween_.Kill();
			}

			// Defaults are neutral color, 0.25 and a size 10 above default. Teammate keeps the
			// larger size, turns green and starts the pulse. Enemy turns red and grows in 0.1. Any
			// other state returns to the default size. With a default width of 40, an enemy grows
			// the aim to 50 in 0.1.
			Color targetColor = neutralColor;
			float sizeAnimationTime = 0.25f;
			
			bool rotateScale = false;
			int targetSize = crosshairDefaultSize_ + 10;
			
			switch (currentlookingAtState_)
			{
				case LookingAt.Teammate:
					rotateScale = true;
					targetColor = teamColor;
					break;
				case LookingAt.Enemy:
					targetColor = enemyColor;
					sizeAnimationTime = 0.1f;
					break;
				default:
					targetSize = crosshairDefaultSize_;
					break;
			}
			// Keeps the current alpha so a color change does not undo the scope hiding.
			targetColor.a = crossHair_.aim.color.a;

			if (rotateScale)
			{
				// Restart(true) starts the pulse from scale 1; Pause freezes it wherever it is,
				// and the step below scales it back.
				crossHairScaleTween_.Restart(true);
			}
			else
			{
				crossHairScaleTween_.Pause();
			}

			ChangeCrosshairColor(targetColor, sizeAnimationTime, instant);
			// Instant changes set the size directly and skip the tween.
			if (instant)
			{
				crossHair_.aim.width = targetSize;
				crossHair_.aim.height = targetSize;
				return;
			}

			crossHairTween_ = DOTween.Sequence()
				.Insert(0, DOTween.To(() => crossHair_.aim.width, s => crossHair_.aim.width = s, targetSize, sizeAnimationTime))
				.Insert(0, DOTween.To(() => crossHair_.aim.height, s => crossHair_.aim.height = s, targetSize, sizeAnimationTime));

			// A paused pulse may have left the aim enlarged, so it is scaled back to one alongside
			// the size tween.
			if (rotateScale == false && crossHair_.aim.transform.localScale != Vector3.one)
			{
				crossHairTween_.Insert(0, DOTween.To(() => crossHair_.aim.transform.localScale, s => crossHair_.aim.transform.localScale = s, Vector3.one, sizeAnimationTime));
			}
		}

		private void ChangeCrosshairColor(Color newColor, float duration, bool instant)
		{
			// Earlier color sequences are not killed, so their completion writes lastColor, the
			// newest requested color, instead of their own target.
			lastColor = newColor;

			crossHairColorTween = DOTween.Sequence();
			if (instant)
			{
				// The color is set now; the empty sequence's completion or kill reapplies
				// lastColor.
				crossHair_.aim.color = newColor;
				crossHairColorTween.OnComplete(() => SetLastColor());
				crossHairColorTween.OnKill(() => SetLastColor());
			}
			else
			{
				crossHairColorTween.Insert(0, DOTween.To(() => crossHair_.aim.color, s => crossHair_.aim.color = s, newColor, duration));
				crossHairColorTween.OnComplete(() => SetLastColor());
			}
		}

		private void SetLastColor()
		{
			crossHair_.aim.color = lastColor;
		}

		private void UpdateDistanceToEnemyText(LookingAt lookingAt, PlayerStatsModel playerStatModel, float distance)
		{
			if (_myPlayerManager == null)
			{
				SingletonManager.TryGet(out _myPlayerManager);
			}

			// The label shows only when the look state is Nothing, the player is alive, the target
			// is a visible non-dummy player, the weapon is ranged and the target is at or beyond
			// weapon_range; any failing check hides it.
			if (lookingAt != LookingAt.Nothing || _myPlayerManager == null || _myPlayerManager.model.IsDead || playerStatModel == null
			    || playerStatModel.IsDummy || playerStatModel.visibility.ByPlayerCamera == false || playerStatModel.visibility.ByVoxel == false
			    || _selectedArtikul == null || _selectedArtikul.ranged == false || distance < _selectedArtikul.weapon_range)
			{
				// The aim's alpha is restored to 1 only when the label was showing.
				if (crossHair_.enemyDistanceContaier.isActiveAndEnabled)
				{
					crossHair_.aim.alpha = 1;
					crossHair_.enemyDistanceContaier.gameObject.SetActive(false);
				}

				return;
			}

			crossHair_.aim.alpha = 0.5f;
			crossHair_.enemyDistanceContaier.gameObject.SetActive(true);
			// Shows how far the target is beyond range, rounded up: distance 57.3 with range 50
			// gives 8m.
			crossHair_.enemyDistanceValue.text = Mathf.CeilToInt(distance - _selectedArtikul.weapon_range) + "m";
		}

		private void SetCursorSprite(ArtikulsEntries data)
		{
		}

		private void ShowCrosshair(object sender, BoolEventArguments e)
		{
			if (crossHair_ != null)
			{
				crossHair_.gameObject.SetActive(e.Value);
				// Resets the look state to Nothing instantly, so color and size snap back unless
				// the state already was Nothing.
				Interactive(LookingAt.Nothing, true);
			}
		}

		private void OnReductionAimStateChanged(bool isAttacking, float progress, float time)
		{
			_reductionAim.ReductionAimStateChanged(isAttacking, progress, time);
		}

		private void HandlerPlayReload(float time)
		{
			_reloadAim.PlayReload(time);
		}

		#endregion
	}
}
