using UnityEngine;

/// <summary>
/// Main crosshair scene objects hierarchy.
/// </summary>
public class CrosshairHierarchy : MonoBehaviour {
    /// <summary>
    /// Serialized references set on the prefab; the class holds no logic.
    /// </summary>
    public UISprite sprite;
    public TweenScale tweenScale;
    public UIPanel panel;
}
