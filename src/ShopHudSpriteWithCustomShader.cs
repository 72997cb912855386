/*
 * Subclass of NGUI's UITexture that adds no members of its own.
 */
using UnityEngine;

public class ShopHudSpriteWithCustomShader : UITexture
{
}
