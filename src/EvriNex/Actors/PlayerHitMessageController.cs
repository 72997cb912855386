/*
 * Shows pooled hit notices above a player after SetAnchor has placed the holder object and built
 * the pool. The pool is filled from child views of a prefab instantiated under the holder. Show
 * moves a free view to the in-use queue and starts it; when no view is free it first releases the
 * oldest shown one. Each view's completion callback hides it, drops it from the queue and returns
 * it to the free list. UpdateHealth shows only headshots and ShowSkill shows icons for two skills;
 * both go through Show, which does nothing until the pool exists.
 */
using System.Collections.Generic;
using SolleTo.Infrastructure;
using EvriNex.Content;
using EvriNex.Infrastructure;
using EvriNex.Player;
using Game.Gui;
using UnityEngine;

namespace EvriNex.Actors
{
	public class PlayerHitMessageController : System.IDisposable
	{
		/// <summary>
		/// Free views, taken from index 0 and refilled by OnComplete.
		/// </summary>
		private List<PlayerHitMessageView> _pullNotifications;
		/// <summary>
		/// Views currently shown, oldest first, so the oldest can be recycled when no free view
		/// remains.
		/// </summary>
		private Queue<PlayerHitMessageView> _usingNotifications = new Queue<PlayerHitMessageView>();
		private bool _shiftNotif;
		private Transform _anchor;
		private MyPlayerManager _myPlayerManager;
		private Transform _gameCameraTransform;
		/// <summary>
		/// Draw depth given to the next notice; see Show.
		/// </summary>
		private int _depthNotif;

		public PlayerHitMessageController()
		{
			// The holder exists from construction but stays unparented until SetAnchor.
			_anchor = new GameObject("PlayerHitMessageViewHolder").transform;
		}

		private bool IsValidPulls
		{
			// True once the pool exists and the prefab supplied at least one view, counting free
			// and shown ones together.
			get { return (_pullNotifications != null && _pullNotifications.Count + _usingNotifications.Count != 0); }
		}

		public void Dispose()
		{
			// Releasing each shown view sends it back to the free list through OnComplete; that
			// list is then cleared, and destroying the holder also destroys the views under it.
			DestroyPull();
			if (_anchor != null)
			{
				GameObject.Destroy(_anchor.gameObject);
			}
		}

		public void SetAnchor(Transform anchor)
		{
			// Zeroing the local position first makes the upward world offset relative to the new
			// parent, so repeated calls do not stack it.
			_anchor.SetParent(anchor, false);
			_anchor.localPosition = Vector3.zero;
			_anchor.position += Vector3.up * 2.05f; // Смещаем центр Hit окна для удобства отображения урона
			// The pool is built only on the first call; later calls just move the holder.
			InitPull();
		}

		private void InitPull()
		{
			if (_pullNotifications != null)
				return;

			SingletonManager.Get<MyPlayerManager>(out _myPlayerManager);

			SingletonManager.Get<CameraManager>(out var cameraManager);
			_gameCameraTransform = cameraManager.Transform;

			SingletonManager.Get<PrefabsManagerNGUI>(out var prefabsManager);

			// The pool prefab is created under the holder, and its camera-following and scaling
			// components are pointed at the player camera.
			var playerHitMessageViewPull = prefabsManager.InstantiateIn<PlayerNickFollowCamera>("UIPlayerHitMessageViewPull", _anchor);
			playerHitMessageViewPull.gameCamera = cameraManager.PlayerCamera;
			var scale = playerHitMessageViewPull.GetComponent<ScaleRelativeToCamera>();
			scale.cameraTransform = cameraManager.PlayerCamera.transform;

			_pullNotifications = new List<PlayerHitMessageView>();
			var uiPlayerHitMessageViewList = playerHitMessageViewPull.GetComponentsInChildren<UIPlayerHitMessageView>();
			foreach (var view in uiPlayerHitMessageViewList)
			{
				// Each child view becomes a hidden pooled notice whose completion sends it back to
				// this controller.
				var playerMessageView = new PlayerHitMessageView(view);
				playerMessageView.SetActive(false);
				playerMessageView.OnComplete += OnComplete;
				_pullNotifications.Add(playerMessageView);
			}
		}

		private void DestroyPull()
		{
			if (_usingNotifications != null)
			{
				foreach (var playerHitMessageView in _usingNotifications)
				{
					playerHitMessageView.Release();
				}

				_usingNotifications.Clear();
			}

			if (_pullNotifications != null)
			{
				_pullNotifications.Clear();
			}
		}

		public void UpdateHealth(int damage, bool isHead)
		{
			// Only head hits with non-negative damage produce a notice.
			if (!isHead || damage < 0)
				return;

			string icon = "fight_headshoot";
			if (GameEngineContentMap.Artikuls.TryGetValue(_myPlayerManager.model.SelectedArtikul, out var artikulsEntries))
			{
				if (artikulsEntries.headshot_modifier > 0 && artikulsEntries.headshot_modifier <= 0.5f)
				{
					icon = "fight_headshoot";
				}
				else if (artikulsEntries.headshot_modifier > 0.5f)
				{
					icon = "fight_headshoot";
				}
			}

			Show(damage, PlayerHitMessageView.Direction.Up, icon);
		}

		public void ShowSkill(SkillId skillId)
		{
			switch (skillId)
			{
				case SkillId.SKILL_CRITICAL_DAMAGE:
					Show(0, PlayerHitMessageView.Direction.Side, "fight_critical");
					break;
				case SkillId.SKILL_FIRST_FORCED_SHOT:
					Show(0, PlayerHitMessageView.Direction.Side, "fight_forced_shot");
					break;
			}
		}

		private void Show(int damage, PlayerHitMessageView.Direction direction, string iconCustom = null)
		{
			if (!IsValidPulls)
				return;

			// Depth restarts when nothing is shown and rises with each notice so newer ones draw
			// above older ones: three quick hits get depths 1, 2 and 3, and the next hit after all
			// finish gets 1 again.
			if (_usingNotifications.Count == 0)
			{
				_depthNotif = 0;
			}

			_depthNotif++;
			PlayerHitMessageView playerMessage;
			// With an empty free list the oldest shown view is released; its OnComplete puts it
			// back in the free list, so index 0 below then returns that same view.
			if (_pullNotifications.Count == 0)
			{
				playerMessage = _usingNotifications.Dequeue();
				playerMessage.Release();
			}

			playerMessage = _pullNotifications[0];
			_pullNotifications.RemoveAt(0);
			_usingNotifications.Enqueue(playerMessage);

			playerMessage.SetActive(true);
			playerMessage.Process(damage, _depthNotif, _anchor.position, direction, iconCustom);
		}

		private void OnComplete(PlayerHitMessageView view)
		{
			view.SetActive(false);
			// Queue cannot remove a given item, so it is rebuilt without this view, keeping the
			// others in order; a view already dequeued by Show is simply not found.
			_usingNotifications = new Queue<PlayerHitMessageView>(System.Linq.Enumerable.Where(_usingNotifications, v => v != view));
			_pullNotifications.Add(view);
		}

		private Vector3 CalculateShiftoToGameCamera()
		{
			Vector3 shiftNormalized = Vector3.Normalize(_gameCameraTransform.position - _anchor.position);
			Vector3 shiftPosition = _anchor.position + shiftNormalized;
			return shiftPosition;
		}
	}
}
