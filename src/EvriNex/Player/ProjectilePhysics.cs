/*
 * Gives a projectile its hit detection. The first hit, a ground landing or the end of its lifetime
 * releases the linked ProjectileInstance and reports the contact point. Awake caches components
 * and configures a rigidbody with no gravity and collision detection turned off.
 * SetProjectileInstance must run before SetLifeTime or any contact path, because those read
 * projectileInstance_. While enabled, each FixedUpdate raycasts along the segment moved since the
 * last step against layers 12 and 14, and hits on the shooter's own model are ignored. Every
 * ending path converges on SendCallback.
 */
using System;
using UnityEngine;
using SolleTo.Utils;
using EvriNex.Fx;
using CraftyVoxelEngine;

namespace EvriNex.Player
{
public class ProjectilePhysics : MonoBehaviour, IDisposable
{
	public SuperVoxelRigidBody voxelRigidbody;

	Transform transform_;

	BoxCollider unityBoxCollider_;
	Rigidbody unityRigidbody_;
	Action<int, Vector3> onContactHandler_;
	int projectileInstanceId_;
	ProjectileInstance projectileInstance_;
	
	bool onlyTimer_;
	bool isEnabled_;
	int layerMask_;
	
	void Awake()
	{
		transform_ = transform;
		unityBoxCollider_ = GetComponent<BoxCollider>();
		unityRigidbody_ = GetComponent<Rigidbody>();
		SetupRigidbody();
	}
	
	void Start()
	{
		// This call changes the global layer matrix for layers 15 and 11, not only this object's
		// behaviour.
		Physics.IgnoreLayerCollision(15, 11, true);
	}
	
	void OnDestroy()
	{
		Dispose();
	}

	void FixedUpdate()
	{
		CheckNewBackwardCollisions();
	}

	public void Dispose()
	{
		if (voxelRigidbody != null) {
			voxelRigidbody.Dispose();
			voxelRigidbody = null;
		}
	}

	void SetupRigidbody()
	{
		if (unityRigidbody_ == null){
			unityRigidbody_ = gameObject.AddComponent<Rigidbody>();
		}
		// The body moves under physics but is not rotated by it, and with detectCollisions false
		// the per-step raycast is what finds hits while the projectile is enabled.
		unityRigidbody_.isKinematic = false;
		unityRigidbody_.useGravity = false;
		unityRigidbody_.freezeRotation = true;
		unityRigidbody_.detectCollisions = false;
	}

	public void SetSize(Vector3 size){
		if (unityBoxCollider_ == null)  {
			unityBoxCollider_ = gameObject.AddComponent<BoxCollider>();
		}
		unityBoxCollider_.size = size;
	}	

	/// <summary>
	/// Any earlier timer is replaced. A duration of 0 reports the current position at once, and 2
	/// reports it after 2 s.
	/// </summary>
	public void SetLifeTime(float duration)
	{
		if (projectileInstance_.timer != null) {
			projectileInstance_.timer.Stop();
			projectileInstance_.timer = null;
		}
		if (duration == 0) {
			SendCallback(projectileInstance_.gameObject.transform.position);
			return;
		}
		projectileInstance_.timer = new UnityTimer(duration);
		projectileInstance_.timer.Completeted += () => {
			SendCallback(projectileInstance_.gameObject.transform.position);
		};
	}

	/// <summary>
	/// The collider is toggled only when both the collider and the rigidbody exist. The raycast
	/// mask is reset to layers 12 and 14 on every call.
	/// </summary>
	public void SetEnable(bool isEnable)
	{
		if (unityBoxCollider_ != null && unityRigidbody_ != null) {
			unityBoxCollider_.enabled = isEnable;
			unityBoxCollider_.isTrigger = false;
		}
		isEnabled_ = isEnable;

		layerMask_ = (1 << 12) | (1 << 14);
	}

	public void SetProjectileInstance(ProjectileInstance instance)
	{
		projectileInstance_ = instance;
		projectileInstanceId_ = projectileInstance_.id;
	}

	/// <summary>
	/// Only non-timer projectiles listen for landing, and this requires voxelRigidbody to be set.
	/// OnFellGroundExtend unsubscribes itself.
	/// </summary>
	public void SetOnContactHandler(Action<int, Vector3> handler, bool onlyTimer)
	{
		onContactHandler_ = handler;
		onlyTimer_ = onlyTimer;
		if (!onlyTimer) {
			voxelRigidbody.FellOnGroundExtend += OnFellGroundExtend;
		}
	}

	Vector3 prevPos;
	/// <summary>
	/// A zero prevPos marks that there is no earlier sample, so the first step casts with zero
	/// length. For example, moving from (1,0,0) to (1,0,2) casts a ray 2 units along +Z from
	/// (1,0,0).
	/// </summary>
	void CheckNewBackwardCollisions()
	{
		if (!isEnabled_ || transform_ == null) {
			return;
		}

		var curPos = transform.position;
		if (prevPos == Vector3.zero) {
			prevPos = curPos;
		}
		Vector3 direction = (curPos - prevPos).normalized;
		float distance = (curPos - prevPos).magnitude;

		Debug.DrawRay(prevPos, direction, Color.white, 1.0f);
		RaycastHit hit;
		if(Physics.Raycast(prevPos, direction, out hit, distance, layerMask_)){
			if (!string.IsNullOrEmpty(projectileInstance_.persId)) {
				var other = hit.collider.transform.GetComponent<PlayerModelHolder>();
				// Returning advances prevPos, so the next step casts from the current position.
				if (other != null && other.Model != null && other.Model.persId == projectileInstance_.persId) {
					//does not hit its own shooter
					prevPos = curPos;
					return;
				}
			}
			
 			// The projectile snaps to the hit point before reporting, and prevPos is cleared so a
 			// later run starts sampling fresh.
 			transform_.position = hit.point;
			SendCallback(hit.point);
			prevPos = Vector3.zero;
		}
		else{
			prevPos = curPos;
		}
	}

	/// <summary>
	/// Casts a ray 5 units backward from the current position instead of along the segment moved
	/// since the last step.
	/// </summary>
	void CheckBackwardCollisions()
	{
		if (!isEnabled_ || transform_ == null) {
			return;
		}
		Debug.DrawRay(transform_.position, -transform_.forward, Color.white, 1.0f);
		RaycastHit hit;
		if(Physics.Raycast(transform_.position, -transform_.forward, out hit, 5.0f, layerMask_)){
			if (!string.IsNullOrEmpty(projectileInstance_.persId)) {
				var other = hit.collider.transform.GetComponent<PlayerModelHolder>();
				if (other != null && other.Model != null && other.Model.persId == projectileInstance_.persId) {
					//does not hit its own shooter
					return;
				}
			}
			
 			transform_.position = hit.point;
			SendCallback(hit.point);
		}
	}

	void OnFellGroundExtend(Vector3 point)
	{
		if(voxelRigidbody == null){
			return;
		}
		// Unsubscribing before reporting means a single landing produces only one callback.
		voxelRigidbody.FellOnGroundExtend -= OnFellGroundExtend;

		SendCallback(point);
	}
	
	void OnCollisionEnter(Collision other)
	{
		// Non-timer projectiles end on any contact and report their own position. Timer-only
		// projectiles react only to layers 14 and 12 and use the first contact point.
		if (!onlyTimer_) {
			SendCallback(projectileInstance_.gameObject.transform.position);
			return;
		}
		int otherLayer = other.gameObject.layer;
		if (otherLayer == 14 || otherLayer == 12) {
			SendCallback(other.contacts[0].point);
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if (!onlyTimer_) {
			SendCallback(projectileInstance_.gameObject.transform.position);
			return;
		}
		int otherLayer = other.gameObject.layer;
		if (otherLayer == 14 || otherLayer == 12) {
			SendCallback(projectileInstance_.gameObject.transform.position);
		}
	}

	/// <summary>
	/// The timer is stopped first so it cannot report a second time. The rigidbody is disposed and
	/// the instance released and hidden before the handler runs, and the handler is cleared
	/// afterwards so it runs only once.
	/// </summary>
	void SendCallback(Vector3 point)
	{
		if (projectileInstance_.timer != null) {
			projectileInstance_.timer.Stop();
			projectileInstance_.timer = null;
		}

		SetEnable(false);
		prevPos = Vector3.zero;
		Dispose();
		
		projectileInstance_.pool.Release(projectileInstance_);
		projectileInstance_.gameObject.SetActive(false);
		
		if (onContactHandler_ != null) {
			// Vector3.Max clamps each component at zero, so (-3,5,2) becomes (0,5,2).
			point = Vector3.Max(Vector3.zero, point);
			onContactHandler_(projectileInstanceId_, point);
		}
		onContactHandler_ = null;
	}
}
}
