using UnityEngine;

/// <summary>
/// A capture point's model: the circle on the ground that shows its capture state.
/// </summary>
public class CapturePointHierarchy : MonoBehaviour
{
    public GameObject CircleGameObject;
}
