/*
 * Exposes one serialized widget reference for the mist screen.
 */
using UnityEngine;

public class MistScreenHierarchy : MonoBehaviour
{
	public UIWidget widget;
}
