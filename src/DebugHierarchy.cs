/*
 * Exposes one serialized label reference for debug text output.
 */
using UnityEngine;

public class DebugHierarchy : MonoBehaviour {

	public UILabel Text;

}
