/*
 * Holds one pooled projectile's game object together with its flight tween, release timer and
 * effect renderers, so the object can be reused across shots. InitFX caches the child renderers
 * once, ResetFX clears leftover trail and particles when the object is reused, and SetupLine draws
 * a straight line and starts particles for a new shot. Dispose releases only the attached physics.
 */
using System;
using SolleTo.Utils;
using UnityEngine;
using SolleTo.Utils.Unity;
using EvriNex.Content;
using DG.Tweening;
using CraftyBundles;
using SolleTo.Infrastructure;

namespace EvriNex.Fx
{
public class ProjectileInstance : IDisposable
{
	public int id;
	public GameObject gameObject;
	public ObjectPool<ProjectileInstance> pool;
	public UnityTimer timer;
	public Tweener moveTween;
	public Transform parent;
	public TweenCallback onCompleteHandler;

	public Player.ProjectilePhysics physics;
	public TrailRenderer trailRenderer;
	public LineRenderer lineRenderer;
	public ParticleSystem particleSystem;
	public string persId;

	public void Dispose()
	{
		if (physics != null) {
			physics.Dispose();
			physics = null;
		}
	}

	public void InitFX()
	{
		trailRenderer = gameObject.GetComponentInChildren<TrailRenderer>();
		lineRenderer = gameObject.GetComponentInChildren<LineRenderer>();
		particleSystem = gameObject.GetComponentInChildren<ParticleSystem>();
	}

	public void ResetFX()
	{
		if (trailRenderer != null) {
			trailRenderer.Clear();
		}
		if (particleSystem != null) {
			particleSystem.Stop();
		}
	}
	
	public void SetupLine(Vector3 from, Vector3 to)
	{
		if (lineRenderer != null) {
			lineRenderer.SetPositions(new []{ from, to });
		}
		if (particleSystem != null) {
			particleSystem.Play();
		}
	}
}
}
