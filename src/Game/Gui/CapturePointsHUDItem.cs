/*
 * Draws one on-screen marker for a capture point. Each frame it projects the point's world
 * position into NGUI space, pushes it toward a ring around the screen centre and turns an arrow
 * toward the point. On each server state message it recolours the marker and animates its radial
 * fill with DOTween. Setup must run first to supply the point data and target. UpdateState then
 * sends the message's state to one of the private setters, and these share _tweener so only one
 * fill animation runs at a time.
 */
using Content;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using EvriNex.Infrastructure;
using EvriNex.Player;
using DG.Tweening;
using UnityEngine;

namespace Game.Gui
{
    public class CapturePointsHUDItem : MonoBehaviour
    {
		public UIWidget container;
		public UISprite back;
		public UISprite progressIcon;
		public UILabel title;
		public UILabel status;
		public UIWidget arrow;
		public UIWidget straightArrow;

		/// <summary>
		/// Index 0 is the neutral title colour, 1 is the local player's team and 2 is the other
		/// team, so at least three entries are needed.
		/// </summary>
		public Color[] titleColors;

		CameraManager _cameraManager;
        NguiManager _nguiManager;
		MyPlayerManager _myPlayerManager;

		CommonIslandCapturePointsEntries _pointData;
        public CommonIslandCapturePointsEntries PointData { get { return _pointData; } }

		Transform _target;
		Transform _cachedTransform;
		float maxX = Screen.width * 0.5f;
		float maxY = Screen.height * 0.5f;
		/// <summary>
		/// The largest distance, in NGUI units, that UpdatePosition lets the marker sit from the
		/// screen centre.
		/// </summary>
		float maxRadius = 400;

		/// <summary>
		/// UpdateVisible writes this and UpdatePosition reads it. Update calls UpdatePosition
		/// first, so the position uses the angle from the previous frame.
		/// </summary>
		float _angle;

		Tweener _tweener;

		void Awake()
		{
			_cachedTransform = transform;
			SingletonManager.Get(out _nguiManager);
			SingletonManager.Get(out _cameraManager);
			SingletonManager.Get(out _myPlayerManager);
		}

        /// <summary>
        /// With a null target, Update logs an error every frame and never moves the marker.
        /// </summary>
        public void Setup(CommonIslandCapturePointsEntries pointData, Transform target)
        {
            _pointData = pointData;

            _target = target;

			if (_target != null) {
				Log.Warning("CapturePointsHUDItem::Setup > _target = {0}", _target.position);
			} else {
				Log.Error("CapturePointsHUDItem::Setup > _target = null");
			}

            title.text = pointData.title;

			straightArrow.gameObject.SetActive(false);
			progressIcon.fillAmount = 1;
		}

		public void SetVisible(bool isVisible)
		{
			gameObject.SetActive(isVisible);
		}

		public void UpdateState(RemoteData.Socket.CapturePointChangeMessage message)
		{
			// The casts force float division. With capture_time 10 and pointTimeComplete 4,
			// capturing gives 0.4 and rollback gives 0.6. A capture_time of 0 yields infinity or
			// NaN instead of throwing.
			float progress = 1;
			var isMyTeam = message.pointSide == _myPlayerManager.model.Side;

			SetVisible(true);

			// The marker becomes visible before the switch, so a state that matches no case only
			// shows it and leaves its look unchanged.
			switch ((CapturePointsState)message.pointState) {
			case CapturePointsState.CAPTURE_POINT_NEUTRAL:
				SetNeutral();
				break;
			case CapturePointsState.CAPTURE_POINT_ROLLBACK:
				progress = 1 - (float)message.pointTimeComplete / (float)_pointData.capture_time;
				SetRollback(progress, 1, message.pointTimeComplete, isMyTeam);
				break;
			case CapturePointsState.CAPTURE_POINT_CAPTURING:
				progress = (float)message.pointTimeComplete / (float)_pointData.capture_time;
				SetCapturing(progress, 0, message.pointTimeComplete, isMyTeam);
				break;
			case CapturePointsState.CAPTURE_POINT_CAPTURED:
				SetCaptured(isMyTeam);
				break;
			case CapturePointsState.CAPTURE_POINT_CAPTURED_ROLLBACK:
				progress = (float)message.pointTimeComplete / (float)_pointData.capture_time;
				SetCapturedRollback(progress, 0, message.pointTimeComplete, isMyTeam);
				break;
			case CapturePointsState.CAPTURE_POINT_CONTESTED:
				progress = (float)message.pointTimeComplete / (float)_pointData.capture_time;
				SetContested(progress, isMyTeam);
				break;
			}
		}

		void SetNeutral()
		{
			back.gameObject.SetActive(true);
			status.gameObject.SetActive(false);

			back.spriteName = "capture_blue";
			title.color = titleColors[0];
			progressIcon.fillAmount = 1;

			if (_tweener != null) {
				_tweener.Kill();
			}
		}

		void SetRollback(float from, float to, float time, bool isMyTeam)
		{
			back.gameObject.SetActive(true);
			status.gameObject.SetActive(false);

			back.spriteName = isMyTeam ? "capture_blue" : "capture_red";
			title.color = titleColors[0];

			if (_tweener != null) {
				_tweener.Kill();
			}

			// Starts from whatever fill is showing and reaches 1 after pointTimeComplete, which is
			// used as the tween's duration. When it finishes, the title returns to neutral.
			_tweener = DOTween.To(() => progressIcon.fillAmount, (value) => progressIcon.fillAmount = value, to, time) 
            .SetEase(Ease.Linear) 
            .OnComplete(() => {
				title.color = titleColors[0];
			});
		}

		void SetCapturing(float from, float to, float time, bool isMyTeam)
		{
			back.gameObject.SetActive(true);
			status.gameObject.SetActive(false);

			back.spriteName = isMyTeam ? "capture_blue" : "capture_red";
			title.color = titleColors[0];

			progressIcon.fillAmount = from;

			if (_tweener != null) {
				_tweener.Kill();
			}

 			// The fill jumps to the computed progress (0.4 in the example above) and runs down to
 			// 0. Only when it completes does the title take the team colour.
 			_tweener = DOTween.To(() => progressIcon.fillAmount, (value) => progressIcon.fillAmount = value, to, time) 
            .SetEase(Ease.Linear) 
            .OnComplete(() => {
				title.color = titleColors[isMyTeam ? 1 : 2];
			});
		}

		void SetCaptured(bool isMyTeam)
		{
			back.gameObject.SetActive(true);
			status.gameObject.SetActive(false);

			back.spriteName = isMyTeam ? "capture_blue" : "capture_red";
			title.color = titleColors[isMyTeam ? 1 : 2];
			progressIcon.fillAmount = 0;

			if (_tweener != null) {
				_tweener.Kill();
			}
		}

		void SetCapturedRollback(float from, float to, float time, bool isMyTeam)
		{
			back.gameObject.SetActive(true);
			status.gameObject.SetActive(false);

			back.spriteName = isMyTeam ? "capture_blue" : "capture_red";
			title.color = titleColors[isMyTeam ? 1 : 2];

			progressIcon.fillAmount = from;

			if (_tweener != null) {
				_tweener.Kill();
			}

			// Keeps the team colour while the fill runs from the progress down to 0, then drops
			// the title back to neutral.
			_tweener = DOTween.To(() => progressIcon.fillAmount, (value) => progressIcon.fillAmount = value, to, time) 
            .SetEase(Ease.Linear) 
            .OnComplete(() => {
				title.color = titleColors[0];
			});
		}

		/// <summary>
		/// Shows the contested label and stops any tween, which freezes the fill where it is. The
		/// sprite and title colour keep their previous state.
		/// </summary>
		void SetContested(float progress, bool isMyTeam)
		{
			status.gameObject.SetActive(true);

			status.text = UtilsLocalization.Localize("ui.message.capture_point.contested.small");

			if (_tweener != null) {
				_tweener.Kill();
			}
		}

		void Update()
		{
			UpdatePosition();
			UpdateVisible();
		}

		void UpdatePosition()
		{
			if (_target == null) {
				Log.Error("CapturePointsHUDItem::UpdatePosition > _target == null");

				return;
			}
			
			var point = _target.position;
			// Aims half a unit above the target's pivot.
			point.y += 0.5f;

			var result = _cameraManager.PlayerCamera.WorldToScreenPoint(point);
			result.z = 0;
			// Screen coordinates start at the bottom-left, so subtracting the centre makes (0,0)
			// the middle of the screen, which is the origin for the marker's localPosition.
			result -= _nguiManager.ScreenCenter;
			result *= _nguiManager.AspectRatio;

			// When the target is roughly behind the camera, WorldToScreenPoint returns a mirrored
			// point. Negating both axes moves the marker to the side the target is actually on.
			if (_angle >= 89.9f || _angle < -89.9f) {
				result.x = result.x * -1;
				result.y = result.y * -1;
			}
			
            var angle = Mathf.Abs(_angle);
            
			arrow.gameObject.SetActive(angle > 45);

			// Past 130 degrees the offset is scaled up so the clamp below pins it to the rim. For
			// example, (10, 0) becomes (1000, 0) and is clamped to (400, 0).
			if (angle > 130) {
				result *= 100;
			}

			_cachedTransform.localPosition = Vector3.ClampMagnitude(result, maxRadius);
		}

		void UpdateVisible()
        {
			if (_target == null) {
				return;
			}
            
			// Zeroing y keeps the angle horizontal, so height differences do not tilt the arrow.
			var direction = _target.position - _myPlayerManager.model.Position;
			direction.y = 0;

			// This is 0 when the camera faces the point. The sign tells which side the point is
			// on, and the magnitude reaches 180 when the point is directly behind.
			_angle = Vector3.SignedAngle(direction.normalized, _cameraManager.Transform.forward, Vector3.up);

			arrow.transform.localRotation = Quaternion.Euler(0, 0, _angle);
        }
    }
}
