using UnityEngine;

/// <summary>
/// Fits the lobby's 3D objects (the character, its name, the daily chest, the gift, the ad
/// monster, the gotcha chest) to the screen's shape: laid out for 16:9 and wider, they move
/// towards the centre and shrink as the screen narrows to 4:3.
/// </summary>
public static class LobbyResolutionHelper
{
    private const float WideAspect = 16f / 9f;
    private const float NarrowAspect = 4f / 3f;
    private const float NarrowScale = 0.8f;

    public static Vector3 GetPersAddPosition()
    {
        return new Vector3(0.3f, 0f, 0f) * Narrowness;
    }

    public static float GetPersScale()
    {
        return Scale;
    }

    public static float GetPersNameWidgetShift()
    {
        return Mathf.Lerp(2.1f, 1.8f, Narrowness);
    }

    public static Vector3 GetChestAddPosition()
    {
        return new Vector3(-0.4f, 0f, 0f) * Narrowness;
    }

    public static Vector3 GetChestScale()
    {
        return Vector3.one * Scale;
    }

    public static Vector3 GetGiftAddPosition()
    {
        return new Vector3(-0.4f, 0f, 0f) * Narrowness;
    }

    public static Vector3 GetGiftScale()
    {
        return Vector3.one * Scale;
    }

    public static Vector3 GetMonAddPosition()
    {
        return new Vector3(0.4f, 0f, 0f) * Narrowness;
    }

    public static Vector3 GetMonScale()
    {
        return Vector3.one * Scale;
    }

    /// <summary>
    /// 0 on a 16:9 or wider screen, 1 on a 4:3 one.
    /// </summary>
    private static float Narrowness
    {
        get { return Mathf.InverseLerp(WideAspect, NarrowAspect, (float)Screen.width / Screen.height); }
    }

    private static float Scale
    {
        get { return Mathf.Lerp(1f, NarrowScale, Narrowness); }
    }
}
