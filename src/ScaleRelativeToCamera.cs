using SolleTo.Infrastructure;
using EvriNex.Content;
using EvriNex.Managers;
using UnityEngine;


/// <summary>
/// Rescales an object by its distance to cameraTransform through an animation curve, and by the
/// scope zoom ratio when zoomed. The target scale is computed in Update and eased toward in
/// LateUpdate.
/// </summary>
public class ScaleRelativeToCamera : MonoBehaviour 
{
	public float scaleCoeff = 1f;
	public float minDistance = 1f;
	public float maxDistance = 10f;
	public AnimationCurve scaleCoeffModifier;
	public Transform cameraTransform;

	private Transform _transform;
	private Vector3 _initialScale;
	private Vector3 _calculateScale;
	private float _minMaxSub;
	private GameEngineHudBroadcaster _hudBroadcaster;
	private readonly Vector3 _zeroVector = Vector3.zero;
	private float _scalCoeffZoom = 1f;
	private PlayerCameraManager _cameraManager;
	private float _defaultCameraFov;
	public float curretnDistance;

	void Start()
	{
		_minMaxSub = maxDistance - minDistance;
		_calculateScale = _zeroVector;
		
		_transform = transform;
		// scaleCoeff is applied once here, so changing it later has no effect.
		_initialScale = _transform.localScale * scaleCoeff;
		_defaultCameraFov = GameEngineContentMap.ClientSettings.cameraFOVGame;
		
		SingletonManager.TryGet<GameEngineHudBroadcaster>(out _hudBroadcaster);
		SingletonManager.TryGet<PlayerCameraManager>(out _cameraManager);
		
		Subscribe();
	}

	void OnDestroy()
	{
		Unsubscribe();
	}

	void Update()
	{
		CalculateScale();
	}

	void LateUpdate()
	{		
		// The target stays zero until the first calculation with a camera set, which keeps the
		// object from shrinking to nothing.
		if (_calculateScale == _zeroVector)
		{
			return;
		}

		// Eases toward the target at deltaTime × 10 per frame rather than snapping to it.
		_transform.localScale = Vector3.Lerp(_transform.localScale, _calculateScale, Time.deltaTime * 10f);
	}

	private void CalculateScale()
	{
		if (cameraTransform == null)
		{
			return;
		}
		
		curretnDistance = Vector3.Distance(cameraTransform.position, _transform.position);
		var clampDistance = Mathf.Clamp(curretnDistance, minDistance, maxDistance);
		// Example: with min 1, max 10 and a distance of 5.5, the clamped value is 5.5 and the
		// normalized value is 4.5 / 9 = 0.5, so the curve is evaluated at 0.5.
		var distanceNormalized = (clampDistance - minDistance) / _minMaxSub;
		_calculateScale = _initialScale * _scalCoeffZoom * scaleCoeffModifier.Evaluate(distanceNormalized);
	}

	private void Subscribe()
	{
		if (_hudBroadcaster != null)
		{
			_hudBroadcaster.OnZoomScopeChanged += OnZoomScopeChanged;
		}
	}

	private void Unsubscribe()
	{
		if (_hudBroadcaster != null)
		{
			_hudBroadcaster.OnZoomScopeChanged -= OnZoomScopeChanged;
		}
	}

	/// <summary>
	/// While scoped, the scale is multiplied by the current FOV divided by the default FOV; e.g. 30
	/// / 60 halves it. Leaving the scope resets the factor to 1.
	/// </summary>
	private void OnZoomScopeChanged(BoolEventArguments obj)
	{
		SingletonManager.TryGet<PlayerCameraManager>(out _cameraManager);

		_scalCoeffZoom = obj.Value && _cameraManager != null
			? _cameraManager.PlayerCamera.fieldOfView / _defaultCameraFov
			: 1f;
	}
}
