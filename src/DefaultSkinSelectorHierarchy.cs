/*
 * Exposes an Inspector-assigned array of position transforms.
 */
using UnityEngine;

public class DefaultSkinSelectorHierarchy : MonoBehaviour {
	public Transform[] positions;
}
