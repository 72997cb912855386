using System.Globalization;
using UnityEngine;

public static class Vector3Utils
{
    /// <summary>
    /// A vector from text such as "1.5;0;-2"; missing or unreadable parts are 0, and empty text
    /// gives Vector3.zero.
    /// </summary>
    public static Vector3 SafeParse(this string text, char separator = ';')
    {
        Vector3 result = Vector3.zero;
        if (string.IsNullOrEmpty(text))
        {
            return result;
        }
        string[] parts = text.Split(separator);
        for (int i = 0; i < parts.Length && i < 3; i++)
        {
            float value;
            if (float.TryParse(parts[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                result[i] = value;
            }
        }
        return result;
    }

    /// <summary>
    /// The position, moved back within radius of the centre if it is farther.
    /// </summary>
    public static Vector3 RestrictPos(Vector3 center, Vector3 position, float radius)
    {
        Vector3 offset = position - center;
        if (offset.magnitude <= radius)
        {
            return position;
        }
        return center + offset.normalized * radius;
    }

    /// <summary>
    /// The angle in degrees from one vector to the other, positive when turning clockwise about
    /// the axis.
    /// </summary>
    public static float SignedAngle(Vector3 from, Vector3 to, Vector3 axis)
    {
        float angle = Vector3.Angle(from, to);
        return Vector3.Dot(axis, Vector3.Cross(from, to)) < 0f ? -angle : angle;
    }
}
