/*
 * Keeps a lens flare at a fixed offset from the player camera and fades it in or out depending on
 * whether a voxel raycast toward it hits something. Init loads the flare prefab once and
 * subscribes Update to the persistent Update event. Update runs at most once per _updateRate
 * seconds and tweens brightness only when the obstruction state changes.
 */
using SolleTo.Infrastructure;
using EvriNex.Managers;
using CraftyVoxelEngine;
using DG.Tweening;
using UnityEngine;

public class LensFlareController : PermanentSingleton
{
    private PlayerCameraManager cameraManager_;
    private VoxelEngine voxelEngine_;
    public float duration = 0.1f;
    public float maxBrightness = 0.45f;
    public Vector3 offset = new Vector3(0, 550, 800);

    private Vector3 direction_;
    private LensFlare flare_;
    private Tweener tween_;
    private bool obstructed_;

    private float _updateRate = 1.0f; // 1.0f :: every second
    private float _nextUpdateTime;

    public override bool AllowReinitialization
    {
        get
        {
            return true;
        }
    }

    public GameObject Instance { get; private set; }

    public override void Init()
    {
        PermanentUnityEvent unityEvent;
        SingletonManager.Get(out unityEvent);

        SingletonManager.Get(out this.cameraManager_);

        // The ray direction is computed only here, so later edits to offset move the flare in
        // Update but not the ray.
        this.direction_ = this.offset.normalized;

        if (this.flare_ == null)
        {
            GameObject prefab = Resources.Load<GameObject>("IndianaLensFlare");

            if (prefab == null)
            {
                // Without the prefab, Instance and flare_ stay null and Update is never
                // subscribed.
                return;
            }

            this.Instance = GameObject.Instantiate(prefab);
            this.Instance.name = "LensFlare";
            this.Instance.transform.position = new Vector3(0, 300, 0);
            GameObject.DontDestroyOnLoad(this.Instance);

            this.flare_ = this.Instance.GetComponent<LensFlare>();
        }

        var eventType = UnityEventType.Update;
        // Unsubscribing first keeps a repeated Init from registering Update twice.
        unityEvent.Unsubscribe(eventType, this.Update);
        unityEvent.Subscribe(eventType, this.Update);
    }

    void Update()
    {
        float time = Time.time;
        // With _updateRate 1.0, a call at time 3.2 sets the next check to 4.2, and calls before
        // then return early.
        if (time < this._nextUpdateTime)
            return;

        this._nextUpdateTime = time + this._updateRate;

        if (this.cameraManager_ != null && this.cameraManager_.PlayerCamera != null)
        {
            var position = this.cameraManager_.PlayerCamera.transform.position;

            this.Instance.transform.position = position + this.offset;

            if (this.voxelEngine_ == null)
            {
                SingletonManager.TryGet(out this.voxelEngine_);
            }

            if (this.voxelEngine_ != null)
            {
                // Casts up to 300 units from the camera toward the flare; a hit means voxels block
                // the flare.
                var rayCastHit = this.voxelEngine_.Manager.RayCast(position, this.direction_, 300, true);

                // obstructed_ starts false, so an unobstructed first tick starts no tween and
                // brightness stays at its current value.
                if (this.obstructed_ != rayCastHit.success)
                {
                    this.obstructed_ = rayCastHit.success;
                    if (this.obstructed_)
                    {
                        this.Hide();
                    }
                    else
                    {
                        this.Show();
                    }
                }
            }
        }
    }

    private void Hide()
    {
        if (this.tween_ != null)
        {
            this.tween_.Kill();
        }

        this.tween_ = DOTween.To(() => this.flare_.brightness, s => this.flare_.brightness = s, 0.0f, this.duration)
            .SetEase(Ease.InOutQuad);

    }

    private void Show()
    {
        if (this.tween_ != null)
        {
            this.tween_.Kill();
        }

        this.tween_ = DOTween.To(() => this.flare_.brightness, s => this.flare_.brightness = s, this.maxBrightness, this.duration)
            .SetEase(Ease.InOutQuad);
    }
}
