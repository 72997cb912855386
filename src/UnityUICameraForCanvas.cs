/*
 * Narrows the camera viewport to a 1.97 aspect ratio centred on the screen, but only when
 * IsIphoneXResolution is true.
 */
using UnityEngine;

public class UnityUICameraForCanvas : MonoBehaviour
{
    #region Methods

    void Awake()
    {
        if (!IsIphoneXResolution)
            return;

        Camera camera = GetComponent<Camera>();
        
        float newAspectRatio = 1.97f;

        // Example: a screen with a 2.165 aspect ratio gives a viewport width of about 0.91,
        // leaving about 0.045 on each side.
        float newWidthInScreen = newAspectRatio / ScreenAspectRatio;

        //сколько по краям нужно отступить
        float sideScreenSize = (1.0f - newWidthInScreen) / 2;

        //обновляем рект камеры
        Rect rect = camera.rect;
        rect = new Rect(sideScreenSize, rect.y, newWidthInScreen, rect.height);
        camera.rect = rect;
    }

    public float ScreenAspectRatio
    {
        get
        {
            float width = Screen.width;
            float height = Screen.height;
            return width / height;
        }
    }

    public bool IsIphoneXResolution
    {
        get
        {
            return false;
        }
    }


    #endregion
}
