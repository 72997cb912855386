/*
 * Scales the crosshair transform by a weapon's spread coefficient and plays a staggered hit flash
 * over a set of damage sprites. SetAim must come first: it stores the aim, captures its scale as
 * the default and builds the flash sequence. SetWeapon then supplies the spread limits and resets
 * the scale.
 */
using System;
using SolleTo.Utils;
using EvriNex.Content;
using EvriNex.Models;
using DG.Tweening;
using UnityEngine;

namespace Game.Gui
{
	sealed class SpreadAimView : IDisposable
	{
		#region Fields

		#region Private Fields

		private Transform _aim;
		private UISprite[] _aimDamage;
		private Animator _aimDamageAnimator;
		private ArtikulsEntries _artikulData;
		private SlotData _slotData;

		private float _startSpreadAngle;
		private float _maxSpreadAngle;

		private Vector3 _defaultScale = Vector3.one;
		private Vector3 _currentScale = Vector3.one;

		private Sequence _aimDamageSequence;

		#endregion
		
		#endregion

		#region Public Methods

		public void Dispose()
		{
			_aimDamageSequence.Kill();
			_aimDamageSequence = null;
		}

		public void SetAim(Transform aim, UISprite[] aimDamage)
		{
			_aim = aim;
			_aimDamage = aimDamage;
			_defaultScale = _aim.localScale;

			InitAimDamageSequence();
		}

		public void SetWeapon(ArtikulsEntries artikulData, SlotData slotData)
		{
			_slotData = slotData;
			_artikulData = artikulData;
			_startSpreadAngle = _artikulData.spread_aim_coeff;
			_maxSpreadAngle = _artikulData.spread_aim_coeff_max;
			
			ResetSpread();
		}

		public void OnSetSpreadAimCoeff(float coeff)
		{
			if (_aim == null)
			{
				return;
			}
			
			// Zero or negative coefficients restore the default scale.
			if (coeff <= 0)
			{
				ResetSpread();
				return;
			}

			float scale = 0;
			// If start is not below max, scale is 1 + coeff × start; otherwise it moves from start
			// toward max. With start 1, max 2 and coeff 0.5 the scale is 1.5. The result is then
			// capped at max and ignored if not positive.
			if (_startSpreadAngle >= _maxSpreadAngle)
			{
				scale = 1 + coeff * _startSpreadAngle;
			}
			else
			{
				scale = _startSpreadAngle + coeff * (_maxSpreadAngle - _startSpreadAngle);
			}
			scale = Mathf.Min(_maxSpreadAngle, scale);
			
			if (scale <= 0)
			{
				return;
			}
			
			_currentScale.Set(scale, scale, 1);
			_aim.localScale = _currentScale;
		}

		#endregion

		#region Private Methods

		private void ResetSpread()
		{
			_aim.localScale = _defaultScale;
		}

		private void InitAimDamageSequence()
		{
			// Paused and not auto-killed so SetAimDamage can Restart it. Sprite i starts at 0.03 ×
			// i, fades to alpha 0.5 in 0.03, then to 0 in 0.15, then hides. All sprites start
			// hidden.
			_aimDamageSequence = DOTween.Sequence().Pause();
			for (int i = 0; i < _aimDamage.Length; i++)
			{
				UISprite aimDamageSprite = _aimDamage[i];
				_aimDamageSequence.InsertCallback(0.03f * i, () =>
				{
					aimDamageSprite.gameObject.SetActive(true);
					DOTween.To(() => aimDamageSprite.alpha, value => aimDamageSprite.alpha = value, 0.5f, 0.03f).OnComplete(() =>
						DOTween.To(() => aimDamageSprite.alpha, value => aimDamageSprite.alpha = value, 0f, 0.15f).OnComplete(() => aimDamageSprite.gameObject.SetActive(false)));
				});
				aimDamageSprite.gameObject.SetActive(false);
			}

			_aimDamageSequence.SetAutoKill(false);
		}
		
		public void SetAimDamage()
		{
			// After Dispose the sequence is null and hits are ignored.
			if (_aimDamageSequence == null)
			{
				return;
			}
			
			_aimDamageSequence.Restart(true);
		}

		#endregion
	}
}
