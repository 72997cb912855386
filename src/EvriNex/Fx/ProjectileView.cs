/*
 * Spawns pooled projectile objects under a character's anchor and flies them in a straight line.
 * Instantiate either builds a new object for an empty pool slot or resets a reused one, then
 * parents it to the first anchor found. Send detaches the object into world space, tweens it to
 * the destination, and starts a timer that hides it and returns it to the pool. When the tween
 * ends, OnComplete raises CompleteAnimation and then runs the per-shot parent and callback stored
 * on the instance.
 */
using System;
using UnityEngine;
using CraftyVoxelEngine;
using CraftyBundles;
using DG.Tweening;
using SolleTo.Utils.Unity;
using SolleTo.Infrastructure;
using SolleTo.Infrastructure.FileSystem;
using Extensions;
using SolleTo.Utils;
using EvriNex.Content;

namespace EvriNex.Fx
{
public class ProjectileView
{
	ObjectPool<ProjectileInstance> pool_;

	FxEntries projectileFx_;
	Vector3 zeroVector_ = Vector3.zero;
	
	public ProjectileView(string key, int projectileFxId)
	{
		PoolsManager poolsManager;
		SingletonManager.Get(out poolsManager);
		pool_ = poolsManager.GetPool<ProjectileInstance>(key, 10);
		// The pool cap is never below 10; for example, a configured maximum of 4 still allows 10
		// instances.
		int projectileAmountMax = Math.Max(10, GameEngineContentMap.EngineConstants.projectileAmountMax);
		pool_.SetMaxAmount(projectileAmountMax);

		GameEngineContentMap.Fx.TryGetValue(projectileFxId, out projectileFx_);
	}

	public event Action<GameObject, VoxelKey> CompleteAnimation;
				
	public ProjectileInstance Instantiate(GameObject container, FileHolder bundle, Vector3? destination = null, bool send = false)
	{
		if (bundle.fileGetter.State != LoadState.Loaded) {
			Log.Warning("[ProjectileView::Instantiate] Unable to create ProjectileInstance of bundle wich is not loaded");
			return null;
		}
		if (!ActionDebugLocker.projectile) {
			return null;
		}
		Vector3 localPos = Vector3.zero;
		Quaternion localRot = Quaternion.identity;
		
		// Anchors are tried in order: projectileAnchor, then arrow, then weapon, and finally the
		// container itself. Only the weapon fallback applies a -0.25 Y offset and a 90° roll about
		// Z.
		GameObject anchor = container.FindChild("projectileAnchor");
		if (anchor == null) {
			anchor = container.FindChild("arrow");
		}
		if (anchor == null) {
			anchor = container.FindChild("weapon");
			localPos.y = -0.25f;
			localRot = Quaternion.Euler(0, 0, 90);
		}
		
		if (anchor == null) {
			anchor = container;
		}
		if (anchor == null)	{
			return null;
		}

		ProjectileInstance instance = pool_.Get();
		pool_.MarkUsed(instance);

		// A slot with no game object has never been used, so the object is built and tagged here.
		// Otherwise the previous shot's timer and tween are stopped first, so their callbacks
		// cannot hide or move the object after it has been reused.
		if (instance.gameObject == null) {
			instance.pool = pool_;
			if(!RenderHierarchyUtils.TryInstansiate(bundle.loadedAssetBundle, out instance.gameObject)){
				instance.gameObject = (GameObject)bundle.Instantiate();
			}
			instance.gameObject.tag = "Projectile";
			instance.InitFX();
		} else {
			if (instance.timer != null) {
				instance.timer.Stop();
			}
			if (instance.moveTween != null) {
				instance.moveTween.Kill();
			}
			instance.ResetFX();
			instance.gameObject.SetActive(true);
		}
		
		instance.gameObject.transform.SetParent(anchor.transform, false);
		// The object stays hidden while an Fx entry exists and sets hide_default to a non-zero
		// value. Send reactivates it.
		instance.gameObject.SetActive(projectileFx_ == null || projectileFx_.hide_default == 0);
		instance.gameObject.SetLayer(anchor.layer);
		instance.gameObject.transform.localPosition = localPos;
		instance.gameObject.transform.localRotation = localRot;

		if (send){
			Send(instance, destination);
		}

		return instance;
	}

	public void Send(ProjectileInstance instance, Vector3? destination, Quaternion? rotation = null, VoxelKey? destKey = null, TweenCallback onCompleteHandler = null, Transform parent = null)
	{
		if (instance == null || instance.gameObject == null) {
			return;
		}
		Transform projectile = instance.gameObject.transform;

		Vector3 vectorPos;
		float duration = 0.75f;
		float delay;
		// Detaching while keeping the world position makes localPosition equal the world position,
		// so the tween below can move toward a world-space target.
		projectile.SetParent(null, true);
		instance.gameObject.SetLayer(0);
		instance.gameObject.SetActive(true);
		// A zero destination counts as no destination. For example, a target 200 units away gives
		// a duration of 0.75 × 2 = 1.5 s and a release delay of 1.5 plus projectileDuration. With
		// no target, the projectile flies 50 units forward over 0.75 s.
		if (destination.HasValue && destination.Value != zeroVector_) {
			float distanceUnit = Vector3.Distance(projectile.position, destination.Value);
			vectorPos = destination.Value;

			var speedK = distanceUnit/100;
			duration *= speedK;
			
			delay = duration + GameEngineContentMap.EngineConstants.projectileDuration;
			if (rotation.HasValue) {
				projectile.rotation = rotation.Value;
			}
		} else {
			delay = duration;
			float distanceUnit = 50;
			vectorPos = projectile.position + projectile.forward * distanceUnit;
		}
		
		instance.SetupLine(projectile.position, vectorPos);

		// When no voxel key is given, the key is taken from the end point of the flight.
		VoxelKey globalKey = !destKey.HasValue ? new VoxelKey(vectorPos): destKey.Value;
		instance.timer = new UnityTimer(delay);
		// The timer, not the tween, returns the instance to the pool, so the object stays visible
		// until the delay has passed.
		instance.timer.Completeted += () => {
			instance.pool.MarkFree(instance);
			instance.pool.Release(instance);
			if (instance.gameObject != null) {
				instance.gameObject.SetActive(false);	
			}
		};
		instance.parent = parent;
		instance.onCompleteHandler = onCompleteHandler;
		instance.moveTween = DOTween.To(() => projectile.localPosition, (Vector3 v) => projectile.localPosition = v, vectorPos, duration)
			.SetEase(Ease.Linear)
			.OnComplete(() => OnComplete(instance, globalKey));
	}

	/// <summary>
	/// Listeners are notified before reparenting. The stored parent and handler are each cleared
	/// after use, so a reused instance does not carry them into its next shot.
	/// </summary>
	void OnComplete(ProjectileInstance instance, VoxelKey destKey)
	{
		CompleteAnimation.SafeInvoke(instance.gameObject, destKey);
		try{
			if (instance.parent != null) {
				instance.gameObject.transform.SetParent(instance.parent, true);
				instance.parent = null;
			}
			if (instance.onCompleteHandler != null) {
				instance.onCompleteHandler();
				instance.onCompleteHandler = null;
			}
		}catch{

		}
	}
}
}
