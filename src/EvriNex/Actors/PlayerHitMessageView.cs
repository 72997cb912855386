/*
 * Drives one pooled UI hit notice through a DOTween animation and reports back through OnComplete
 * when it finishes. Process sets depth, icon and damage text, then reads the current raycast
 * result from CombatInteraction and releases at once unless the target is a Playmate. Otherwise it
 * places the notice at the hit point, picks an x offset cycling through a per-direction list and a
 * random y rise, then fades in, scales and moves, holds and fades out. Release kills the tweens,
 * resets the position and raises OnComplete, through which the controller hides and re-pools the
 * view.
 */
using System;
using System.Collections.Generic;
using EvriNex.Player;
using DG.Tweening;
using Game.Gui;
using UnityEngine;

namespace EvriNex.Actors
{
	public sealed class PlayerHitMessageView
	{
		/// <summary>
		/// Starts as an empty handler so Release can invoke it without a null check.
		/// </summary>
		public Action<PlayerHitMessageView> OnComplete = (PlayerHitMessageView) => {};

		public enum Direction { Up, Side }

		private UIPlayerHitMessageView _rootUIMessage;
		private Vector3 _startPosition = new Vector3(-75, -15, 0);
		private Vector3 _shiftLeftPosition = new Vector3(-30, 0, 100);
		private Vector3 _shiftRightPosition = new Vector3(30, 0, 100);
		private Transform _cachedTransform;
		private UIWidget _cachedWidget;
		/// <summary>
		/// White with zero alpha, the starting point of the fade-in.
		/// </summary>
		private Color _startcolor = new Color(1, 1, 1, 0);

		private static float _lastShiftX;
		/// <summary>
		/// Static, so the slot rotation is shared by every notice and successive notices from
		/// different views still take different slots.
		/// </summary>
		private static int _lastUpIndex, _lastSideIndex;

		/// <summary>
		/// Horizontal offsets per direction; Side alternates sign so consecutive side notices land
		/// on opposite sides.
		/// </summary>
		private Dictionary<Direction, List<float>> _mapX = new Dictionary<Direction, List<float>>()
		{
			{Direction.Up, new List<float>(){-55, -25, 25, 55} },
			{Direction.Side, new List<float>(){-120, 120, -110, 110}
		}};

		private Dictionary<Direction, Vector3> _scaleFrom = new Dictionary<Direction, Vector3>()
		{
			{Direction.Up, new Vector3(0.4f, 0.4f, 0.4f)},
			{Direction.Side, new Vector3(0.4f, 0.4f, 0.4f)}
		};

		/// <summary>
		/// Side notices grow larger than Up notices, from the same 0.4 start scale.
		/// </summary>
		private Dictionary<Direction, Vector3> _scaleTo = new Dictionary<Direction, Vector3>()
		{
			{Direction.Up, new Vector3(1.2f, 1.2f, 1.2f)},
			{Direction.Side, new Vector3(1.6f, 1.6f, 1.6f)}
		};

		private Sequence _tweenProcess;

		public PlayerHitMessageView(UIPlayerHitMessageView rootUIMessage)
		{
			_rootUIMessage = rootUIMessage;
			_cachedTransform = rootUIMessage.gameObject.transform;
			_cachedWidget = _cachedTransform.GetComponent<UIWidget>();
			_startPosition += _cachedTransform.localPosition;
		}

		public void SetActive(bool isActive)
		{
			if (_rootUIMessage == null)
				return;

			_rootUIMessage.gameObject.SetActive(isActive);
		}

		public void Process(int damage, int depth, Vector3 position, Direction direction, string iconCustom = null)
		{
			// Icon and text share the depth so the whole notice layers above older ones.
			_rootUIMessage.icon.depth = depth;
			_rootUIMessage.icon.enabled = true;
			if (!string.IsNullOrEmpty(iconCustom))
			{
				_rootUIMessage.icon.spriteName = iconCustom;
			}

			if (_rootUIMessage.message != null)
			{
				_rootUIMessage.message.depth = depth;
				// Only positive damage writes the number; skill notices pass zero and write no
				// text.
				if (damage > 0)
				{
					_rootUIMessage.message.text = damage.ToString();
				}
			}

			CombatInteraction combatInteraction;
			SingletonManager.Get(out combatInteraction);

			// Releasing before any tween starts returns the view to the pool straight away.
			if (combatInteraction.RaycastResultData.type != ProjectileType.Playmate)
			{
				Release();
				return;
			}

			// The world hit point is converted into the parent's local space, lifted 20 units and
			// placed at depth 200.
			var localPosition = _cachedTransform.parent.InverseTransformPoint(combatInteraction.RaycastResultData.target);
			localPosition.y += 20;
			localPosition.z = 200;

			var indexX = 0;
			float positionX = 0;
			float positionY = 0;

			Vector3 scaleFrom = Vector3.one;
			Vector3 scaleTo = Vector3.one;
			if (direction == Direction.Up)
			{
				// The index advances before use: Up gives -25, 25, 55, -55 in turn, and Side gives
				// 120, -110, 110, -120.
				_lastUpIndex = (_lastUpIndex + 1) % _mapX[Direction.Up].Count;
				indexX = _lastUpIndex;
				positionX = _mapX[direction][indexX];
				positionY = UnityEngine.Random.Range(80f, 95f);
				scaleFrom = _scaleFrom[Direction.Up];
				scaleTo = _scaleTo[Direction.Up];
			}
			else if (direction == Direction.Side)
			{
				_lastSideIndex = (_lastSideIndex + 1) % _mapX[Direction.Side].Count;
				indexX = _lastSideIndex;
				positionX = _mapX[direction][indexX];
				positionY = UnityEngine.Random.Range(50f, 70f);
				scaleFrom = _scaleFrom[Direction.Side];
				scaleTo = _scaleTo[Direction.Side];
			}

			_cachedWidget.color = _startcolor;
			_cachedTransform.localScale = scaleFrom;
			_cachedTransform.localPosition = localPosition;

			var newPos = _cachedTransform.localPosition;
			newPos.x += positionX;
			newPos.y += positionY;

			// SetTarget(this) ties every tween to this object so DOTween.Kill(this) in Release
			// stops them; timing is a 0.1 s fade-in with a 0.3 s scale and move, then 0.5 s after
			// start a 0.1 s fade-out that ends in Release.
			_tweenProcess = DOTween.Sequence()
				.AppendCallback(() =>
				{
					//Настройка нового уведомления
					DOTween.ToAlpha(() => _cachedWidget.color, x => _cachedWidget.color = x, 1, 0.1f).SetTarget(this);
					DOTween.To(() => _cachedTransform.localScale, x => _cachedTransform.localScale = x, scaleTo , 0.3f).SetTarget(this).SetEase(Ease.Linear);
					DOTween.To(() => _cachedTransform.localPosition, x => _cachedTransform.localPosition = x, newPos, 0.3f).SetTarget(this).SetEase(Ease.InOutQuad);
				})
				.AppendInterval(0.5f)
			.AppendCallback(() =>
			{
				// Анимация на старый исчезнет над новым
				DOTween.ToAlpha(() => _cachedWidget.color, x => _cachedWidget.color = x, 0, 0.1f)
					.SetTarget(this).OnComplete(Release);
			});
		}

		public void Release()
		{
			// Killing the sequence and its tweens stops a pending fade-out from releasing this notice
			// again after it has been reused.
			if (_tweenProcess!= null && _tweenProcess.IsActive())
			{
				_tweenProcess.Kill();
			}
			DOTween.Kill(this);

			_tweenProcess = null;
			// Position is reset so a pooled view does not keep its last animated spot.
			_cachedTransform.localPosition = Vector3.zero;
			// The controller hides the view, removes it from its in-use queue and puts it back in
			// its free list.
			OnComplete(this);
		}
	}
}
