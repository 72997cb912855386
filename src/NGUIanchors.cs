/*
 * Normalized anchor fractions: 0 is left or bottom, 0.5 is center, and 1 is right or top.
 */
using UnityEngine;

public class NGUIAnchors
{
    public const float HorizontalCenter = 0.5f;
    public const float HorizontalLeft = 0.0f;
    public const float HorizontalRight = 1f;
    public const float VerticalBottom = 0.0f;
    public const float VerticalCenter = 0.5f;
    public const float VerticalTop = 1f;
}
