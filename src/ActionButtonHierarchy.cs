using UnityEngine;

using SolleTo.Infrastructure;

/// <summary>
/// Main action button scene objects hierarchy.
/// </summary>
public class ActionButtonHierarchy : MonoBehaviour {
    public UIWidget widget;
    public UIButtonExtended button;
    public UISprite icon;
    /// <summary>
    /// Fill and alpha are animated by the cooldown sequence in PlayerControlsHud.
    /// </summary>
    public UISprite cooldownSprite;
    
    public InputInstance inputInstance;
}
