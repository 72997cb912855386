/*
 * Stores Inspector-assigned references to an actor's skinned mesh, animator, renderer, and its
 * body, hand, head and pass colliders.
 */
using UnityEngine;

public class ActorHierarchy : MonoBehaviour {

	public SkinnedMeshRenderer meshRender;
	public Animator animator;

	public Renderer renderer;
	
	public Collider[] bodyColliders;

	public Collider[] handColliders;
	
	public Collider headCollider;
	
	public Collider passCollider;
	
}
