using UnityEngine;

/// <summary>
/// Lays its objects out in a row every frame while enabled: each starts where the widget of the
/// one before ends, the row centred on this object.
/// </summary>
public class ObjectHorizontalPositioner : MonoBehaviour
{
    public GameObject[] objects;

    private void LateUpdate()
    {
        float total = 0f;
        foreach (GameObject item in objects)
        {
            if (item != null && item.activeSelf)
            {
                total += Width(item);
            }
        }
        float x = -total * 0.5f;
        foreach (GameObject item in objects)
        {
            if (item != null && item.activeSelf)
            {
                float width = Width(item);
                Vector3 position = item.transform.localPosition;
                item.transform.localPosition = new Vector3(x + width * 0.5f, position.y, position.z);
                x += width;
            }
        }
    }

    private static float Width(GameObject item)
    {
        UIWidget widget = item.GetComponent<UIWidget>();
        return widget != null ? widget.width : 0f;
    }
}
