/*
 * Each frame that a renderer on this object is visible, casts a line from the player toward the
 * camera and checks it against shapes and voxels. The result is written to
 * Model.visibility.ByVoxel. If the player is the current auto-aim target and the line is blocked,
 * auto-aim is turned off.
 */
using SolleTo.Infrastructure;
using EvriNex;
using EvriNex.ShapeEngine;
using CraftyNetworkEngine.Combat;
using CraftyVoxelEngine;
using UnityEngine;

public class PlayerVisibility : MonoBehaviour
{
    public EvriNex.Models.PlayerStatsModel Model;
    
    private CameraManager _cameraManager;
    private AutoAimController _autoAimController;
    private RaycastManager _raycastManager;

    private Texture2D _tex2D;
    private Texture2D _tex2DReal;

    private Transform _transform;

    private Rect _rect;
    private Rect _rectReal;

    private bool _visible;
    private bool _reachable;

    private int _shapeLayerMask = 6144;

    private Vector3 _zeroVector = Vector3.zero;

    void Awake()
    {
        _transform = this.transform;
        SingletonManager.Get<CameraManager>(out _cameraManager);
        SingletonManager.TryGet<AutoAimController>(out _autoAimController);
        SingletonManager.Get<RaycastManager>(out _raycastManager);
        
        InitTexture();
    }

    private void InitTexture()
    {
        _tex2D = new Texture2D(2, 2);
        _tex2DReal = new Texture2D(2, 2);

        for (int i = 0; i < _tex2D.width; i++)
        {
            for (int j = 0; j < _tex2D.height; j++)
            {
                _tex2D.SetPixel(i, j, new Color(1f, 1f, 1f, 0.5f));
                _tex2DReal.SetPixel(i, j, new Color(1f, 0f, 0f, 0.5f));
            }
        }
        _tex2D.Apply();
        _tex2DReal.Apply();
    }

    
    /// <summary>
    /// Unity calls these when any camera starts or stops rendering this object. _visible gates the
    /// raycasting done in Update.
    /// </summary>
    void OnBecameVisible()
    {
        _visible = true;
        if(Model != null)
        {
            this.Model.visibility.ByPlayerCamera = true;
        }
    }

    void OnBecameInvisible()
    {        
        _visible = false;
        if (Model != null)
        {
            this.Model.visibility.ByPlayerCamera = false;
        }
    }

    void Update()
    {
        // AutoAimController is fetched with TryGet, so scenes without it skip the raycast
        // entirely.
        if (_autoAimController == null)
        {
            return;
        }
        
        if (_cameraManager == null || _cameraManager.PlayerCamera == null)
        {
            return;
        }
        
        if (_raycastManager == null)
        {
            return;
        }

        if (!_visible)
        {
            return;
        }
        
        if (this.Model == null)
        {
            return;
        }

        Vector3 rayOrigin;
        // A non-zero point supplied by the model is used once as the ray origin and then cleared
        // to zero. Frames after that fall back to the transform position raised by rectDiff.
        if(this.Model.pointRaycastFromPlayer != _zeroVector)
        {
            rayOrigin.x = this.Model.pointRaycastFromPlayer.x;
            rayOrigin.y = this.Model.pointRaycastFromPlayer.y;
            rayOrigin.z = this.Model.pointRaycastFromPlayer.z;
            
            this.Model.pointRaycastFromPlayer.x = 0f;
            this.Model.pointRaycastFromPlayer.y = 0f;
            this.Model.pointRaycastFromPlayer.z = 0f;
        }
        else
        {
            rayOrigin = this._transform.position;
            rayOrigin.y += _autoAimController.rectDiff;
        }

        // The ray runs from the origin toward the camera, with its length set to the exact
        // distance, so hits beyond the camera are not counted.
        Vector3 rayDiff = _cameraManager.Transform.position- rayOrigin;
        float distance = rayDiff.magnitude;

        RaycastHit shapeHit;
        Shape shape = CombatUtils.RaycastHasShape(rayOrigin, rayDiff, distance,
            _shapeLayerMask, out shapeHit);
        var voxelHit = _raycastManager.VoxelRayCastWrap(rayOrigin, rayDiff, distance);

        // Reachable only if neither the voxel raycast nor the shape raycast hit anything.
        _reachable = !voxelHit.success && shape == null;
        this.Model.visibility.ByVoxel = _reachable;

		// Auto-aim is dropped only for the model it is currently locked on to, and only while that
		// model is unreachable.
		if (_autoAimController.useAutoAim && _autoAimController.target != null
		    && this.Model == _autoAimController.target)
		{
			if (!_reachable)
			{
				_autoAimController.DisableAutoAim();
			}
		}
    }
}
