/*
 * Runs the capture-point HUD for the capture-points game mode. It keeps one CapturePointsHUDItem
 * marker per point in a dictionary and a separate current-point panel for the point the local
 * player is standing in. Capture-point controller events add, update and clear the markers, and
 * enter/exit events set _currentPointId. When a change message arrives for that current point, the
 * panel replaces its marker. Player death, stats updates and HUD state switches hide or reset the
 * whole display. Resubscribe attaches the handlers, and Dispose removes them and destroys every
 * marker.
 */
using System.Collections.Generic;
using Content;
using SolleTo.Utils;
using EvriNex.Gui;
using EvriNex.Infrastructure;
using EvriNex.Player;
using CraftyNetworkEngine;
using DG.Tweening;
using RemoteData.Socket;
using UnityEngine;

namespace Game.Gui
{
    public class CapturePointsHUDProject : HeadUpDisplay
    {
		CapturePointsHUDHierarchy _hierarchy;

		CapturePointsController _capturePointsController;
		MyPlayerManager _myPlayerManager;
		NetworkPlayersManager _networkPlayersManager;

		/// <summary>
		/// Point id to marker. Ids must be unique because entries are added with Dictionary.Add.
		/// </summary>
		Dictionary<int, CapturePointsHUDItem> _items = new Dictionary<int, CapturePointsHUDItem>();

		/// <summary>
		/// This tween animates the panel's progress bar and is separate from each marker's own
		/// tween.
		/// </summary>
		Tweener _tweener;

		/// <summary>
		/// A value of 0 means the player is not inside any point.
		/// </summary>
		int _currentPointId;

        public CapturePointsHUDProject()
        {
			// The template is kept inactive and only serves as the source that AddPointIndicator
			// clones. Outside the capture-points mode the whole container stays hidden.
			_hierarchy = prefabsManager.InstantiateNGUIIn<CapturePointsHUDHierarchy>("UICapturePointsHUDProject", nguiManager.UiRoot.gameObject);
			_hierarchy.template.gameObject.SetActive(false);
			_hierarchy.container.gameObject.SetActive(MultiPlayerDataStorage.gameMode == GameModeTypes.CAPTURE_POINTS);

			SetVisibleCurrentPoint(false);

			hudStateSwitcher.Changed += OnHudSwitched;
        }

		public override void Resubscribe()
		{
			if (MultiPlayerDataStorage.gameMode != GameModeTypes.CAPTURE_POINTS) {
				return;
			}

			// Removing a delegate that was never added is harmless, so unsubscribing first keeps
			// repeated calls from attaching each handler twice.
			Unsubscribe();
			Subscribe();
		}

		void Subscribe()
		{
			if (SingletonManager.TryGet(out _capturePointsController)) {
                _capturePointsController.AddedPoint += OnAddedPoint;
				_capturePointsController.ChangedPoint += OnChangedPoint;
				_capturePointsController.ClearPoint += OnClearPoint;
				_capturePointsController.EnterIntoPoint += OnEnterIntoPoint;
				_capturePointsController.ExitFromPoint += OnExitFromPoint;
			}

			if (SingletonManager.TryGet(out _networkPlayersManager)) {
				_networkPlayersManager.StatsUpdated += OnInstanceFin;
			}

			if (SingletonManager.TryGet(out _myPlayerManager)) {
				var model = _myPlayerManager.model;
				if (model != null) {
					model.Died += OnPlayerDied;
					model.Ressurected += OnPlayerRessurected;

					// Applies the player's current life state at once, so the container matches it
					// without waiting for the next Died or Ressurected event.
					if (model.IsDead) {
						OnPlayerDied();
					} else {
						OnPlayerRessurected();
					}
				}
			}
		}

        void Unsubscribe()
		{
			// Works on the instances cached by the last Subscribe. A singleton that was missing
			// then is not touched here.
			if (_capturePointsController != null) {
	            _capturePointsController.AddedPoint -= OnAddedPoint;
				_capturePointsController.ChangedPoint -= OnChangedPoint;
				_capturePointsController.ClearPoint -= OnClearPoint;
				_capturePointsController.EnterIntoPoint -= OnEnterIntoPoint;
				_capturePointsController.ExitFromPoint -= OnExitFromPoint;
			}

			if (_networkPlayersManager != null) {
				_networkPlayersManager.StatsUpdated -= OnInstanceFin;
			}

			if (_myPlayerManager != null && _myPlayerManager.model != null) {
				// Reads model with the same null check that Subscribe uses.
				_myPlayerManager.model.Died -= OnPlayerDied;
				_myPlayerManager.model.Ressurected -= OnPlayerRessurected;
			}
		}

        void AddPointIndicator(CommonIslandCapturePointsEntries pointData, Transform target)
		{
			_hierarchy.container.gameObject.SetActive(MultiPlayerDataStorage.gameMode == GameModeTypes.CAPTURE_POINTS);

            // The clone copies the template's inactive state, so the marker's Awake runs only at
            // SetActive(true) below, after Setup has filled it.
            var newItem = NGUITools.AddChild(_hierarchy.container.gameObject, _hierarchy.template.gameObject);
            var newComponent = newItem.GetComponent<CapturePointsHUDItem>();

            newComponent.Setup(pointData, target);

			_items.Add(pointData.id, newComponent);
			newItem.SetActive(true);
		}

		void UpdatePointIndicator(CapturePointChangeMessage message)
		{
			CapturePointsHUDItem item;
			// Messages for ids that have no marker are ignored.
			_items.TryGetValue(message.pointId, out item);

			if (item == null) {
				return;
			}

			item.UpdateState(message);

			// UpdateState has just shown the marker. For the point the player stands in, the cases
			// below hide it again and show the panel instead.
			if (message.pointId == _currentPointId) {
				var isMyTeam = message.pointSide == _myPlayerManager.model.Side;

                float progress;
                CommonIslandCapturePointsEntries pointData;

				switch ((CapturePointsState)message.pointState) {
				case CapturePointsState.CAPTURE_POINT_ROLLBACK:
					item.SetVisible(false);

					ContentMap.CommonIslandCapturePoints.TryGetValue(message.pointId, out pointData);
					// The panel's progress is the inverse of the marker's. With capture_time 10
					// and 4 elapsed, rollback starts at 0.4 and runs to 0 here, while capturing
					// starts at 0.6 and runs to 1.
					progress = (float)message.pointTimeComplete / (float)pointData.capture_time;
					SetRollbackCurrentPoint(progress, 0, message.pointTimeComplete, isMyTeam, pointData.title);
					break;
				case CapturePointsState.CAPTURE_POINT_CAPTURING:
					item.SetVisible(false);

					ContentMap.CommonIslandCapturePoints.TryGetValue(message.pointId, out pointData);
					progress = 1 - (float)message.pointTimeComplete / (float)pointData.capture_time;
					SetCapturingCurrentPoint(progress, 1, message.pointTimeComplete, isMyTeam, pointData.title);
					break;
				case CapturePointsState.CAPTURE_POINT_CAPTURED:
					// If the other team captured the point, the panel shows it. If the player's
					// own team captured it, the panel is hidden and the marker stays visible.
					if (!isMyTeam) {
						item.SetVisible(false);

						ContentMap.CommonIslandCapturePoints.TryGetValue(message.pointId, out pointData);
						SetCapturedCurrentPoint(isMyTeam, pointData.title);
					} else {
						SetVisibleCurrentPoint(false);
					}
					break;
				case CapturePointsState.CAPTURE_POINT_CONTESTED:
					item.SetVisible(false);

					ContentMap.CommonIslandCapturePoints.TryGetValue(message.pointId, out pointData);
					progress = 1 - (float)message.pointTimeComplete / (float)pointData.capture_time;
					SetContestedCurrentPoint(progress, isMyTeam, pointData.title);
					break;
				// Neutral, captured-rollback and any other state hide the panel, and the marker
				// shows the state instead.
				default:
					SetVisibleCurrentPoint(false);
					break;
				}
			}
		}

		void Clean()
		{
			foreach (var item in _items.Values) {
				Log.Info("CapturePointsHUDProject::Clean > id: {0}, island_id: {1}", item.PointData.id, item.PointData.island_id);

				// Object.Destroy removes the object only at the end of the frame, so deactivating
				// it first hides the marker at once.
				item.gameObject.SetActive(false);
				Object.Destroy(item.gameObject);
			}

			_items.Clear();

			_currentPointId = 0;
		}

		void SetVisibleCurrentPoint(bool isVisible, bool isVisibleNotif = false)
		{
			_hierarchy.currPoint.gameObject.SetActive(isVisible);

			// The contested notice and the panel's background sprites are never shown together.
			_hierarchy.currPointNotif.gameObject.SetActive(isVisibleNotif);
			_hierarchy.currPointBack.gameObject.SetActive(!isVisibleNotif);
			_hierarchy.currPointProgressBack.gameObject.SetActive(!isVisibleNotif);
		}

		void SetCapturingCurrentPoint(float from, float to, float time, bool isMyTeam, string title)
		{
			SetVisibleCurrentPoint(true);
			_hierarchy.currPointNotif.gameObject.SetActive(false);

			_hierarchy.currPointTitle.text = title;
			_hierarchy.currPointBack.spriteName = isMyTeam ? "capture_blue" : "capture_red";
			_hierarchy.currPointProgressBack.spriteName = isMyTeam ? "capture_progress_bkg" : "capture_progress_red_bkg";
			_hierarchy.currPointProgressSprite.spriteName = isMyTeam ? "capture_progress_line" : "capture_score_progress_red";
			// The title stays neutral while capturing and takes the team colour only when the bar
			// fills.
			_hierarchy.currPointTitle.color = _hierarchy.currPointTitleColors[0];

			_hierarchy.currPointProgress.value = from;

			if (_tweener != null) {
				_tweener.Kill();
			}

 			_tweener = DOTween.To(() => _hierarchy.currPointProgress.value, (value) => _hierarchy.currPointProgress.value = value, to, time)
            .SetEase(Ease.Linear)
			.OnComplete(() => {
				_hierarchy.currPointTitle.color = _hierarchy.currPointTitleColors[isMyTeam ? 1 : 2];
			});
		}

		void SetRollbackCurrentPoint(float from, float to, float time, bool isMyTeam, string title)
		{
			SetVisibleCurrentPoint(true);
			_hierarchy.currPointNotif.gameObject.SetActive(false);

			_hierarchy.currPointTitle.text = title;
			_hierarchy.currPointBack.spriteName = isMyTeam ? "capture_blue" : "capture_red";
			_hierarchy.currPointProgressBack.spriteName = isMyTeam ? "capture_progress_bkg" : "capture_progress_red_bkg";
			_hierarchy.currPointProgressSprite.spriteName = isMyTeam ? "capture_progress_line" : "capture_score_progress_red";
			// The reverse of capturing: the team colour holds while the bar drains, then the title
			// turns neutral.
			_hierarchy.currPointTitle.color = _hierarchy.currPointTitleColors[isMyTeam ? 1 : 2];

			_hierarchy.currPointProgress.value = from;

			if (_tweener != null) {
				_tweener.Kill();
			}

 			_tweener = DOTween.To(() => _hierarchy.currPointProgress.value, (value) => _hierarchy.currPointProgress.value = value, to, time)
            .SetEase(Ease.Linear)
			.OnComplete(() => {
				_hierarchy.currPointTitle.color = _hierarchy.currPointTitleColors[0];
			});
		}

		void SetCapturedCurrentPoint(bool isMyTeam, string title)
		{
			SetVisibleCurrentPoint(true);
			_hierarchy.currPointNotif.gameObject.SetActive(false);

			_hierarchy.currPointTitle.text = title;
			_hierarchy.currPointBack.spriteName = isMyTeam ? "capture_blue" : "capture_red";
			_hierarchy.currPointProgressBack.spriteName = isMyTeam ? "capture_progress_bkg" : "capture_progress_red_bkg";
			_hierarchy.currPointProgressSprite.spriteName = isMyTeam ? "capture_progress_line" : "capture_score_progress_red";
			_hierarchy.currPointTitle.color = _hierarchy.currPointTitleColors[isMyTeam ? 1 : 2];

			// A captured point shows a full bar, and stopping the tween keeps it from being
			// overwritten.
			_hierarchy.currPointProgress.value = 1;

			if (_tweener != null) {
				_tweener.Kill();
			}
		}

		void SetContestedCurrentPoint(float from, bool isMyTeam, string title)
		{
			// Shows the notice in place of the backgrounds and stops the tween. The bar freezes
			// and the title and sprites keep their previous state.
			SetVisibleCurrentPoint(true, true);

			_hierarchy.currPointNotif.text = UtilsLocalization.Localize("ui.message.capture_point.contested");

			if (_tweener != null) {
				_tweener.Kill();
			}
		}

		void OnAddedPoint(CommonIslandCapturePointsEntries pointData, Transform transform)
		{
            AddPointIndicator(pointData, transform);
        }

		void OnChangedPoint(CapturePointChangeMessage message)
		{
			UpdatePointIndicator(message);
        }

		void OnClearPoint()
		{
            Clean();
        }

		void OnEnterIntoPoint(int pointId)
		{
			_currentPointId = pointId;
        }

		void OnExitFromPoint(int pointId)
		{
			// The id is cleared only if it matches, so leaving an older point after entering a new
			// one keeps the new one. The panel is hidden either way.
			if (_currentPointId == pointId) {
				_currentPointId = 0;
			}

			SetVisibleCurrentPoint(false);
		}

		void OnPlayerDied()
		{
			// Clearing the id stops later change messages from reopening the panel until the
			// player enters a point again.
			_hierarchy.container.gameObject.SetActive(false);
			_currentPointId = 0;
		}

		void OnPlayerRessurected()
		{
			_hierarchy.container.gameObject.SetActive(true);
		}

		void OnInstanceFin()
		{
            // A stats update removes all markers and the panel, and AddedPoint events must rebuild
            // them.
            Clean();
			SetVisibleCurrentPoint(false);
		}

		void OnHudSwitched()
		{
			// The shooting HUD only hides the panel and leaves the markers as they are. Otherwise
			// the markers show only when the selection includes MM_BARRAGES.
			if (hudStateSwitcher.SelectedType.Contains(HUDProjectController.MOBILE_UI_SHOOTING)) {
				SetVisibleCurrentPoint(false);

				return;
			}

			if (!hudStateSwitcher.SelectedType.Contains(HUDProjectController.MM_BARRAGES)) {
				_hierarchy.container.gameObject.SetActive(false);
			} else {
				_hierarchy.container.gameObject.SetActive(true);
			}
        }

        /// <summary>
        /// Unsubscribe is called here, so the point and player handlers are detached.
        /// </summary>
        public override void Dispose()
        {
			// Handlers are removed before Clean, so no event can add a marker while the markers
			// are being destroyed.
			Unsubscribe();
			Clean();
			SetVisibleCurrentPoint(false);

			hudStateSwitcher.Changed -= OnHudSwitched;
        }
    }
}
