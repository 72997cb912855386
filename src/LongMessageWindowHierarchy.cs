/*
 * Exposes serialized references to a long message window's title, message label and container
 * transform.
 */
using UnityEngine;

public class LongMessageWindowHierarchy : MonoBehaviour
{
	public UILabel Title;
	public UILabel Message;
	public Transform Container;
}
