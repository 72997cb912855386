/*
 * Exposes serialized references to a basic window's panel, container, close button and label, two
 * background sprites, drop surface and content envelope.
 */
using UnityEngine;

public class BasicWindowHierarchy : MonoBehaviour
{
    public UIPanel panel;
    public UIWidget container;
    public UIWidget closeButtonWidget;
    public UIButton closeButton;
    public UILabel closeLabel;
    public UISprite backbround;
    public UISprite additionalBackbround;
    public DropSurfaceUI dropSurface;
    public EnvelopContent envelopContent;
}
