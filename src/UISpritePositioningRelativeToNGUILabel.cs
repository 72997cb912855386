/*
 * Places this sprite just left of a label's text, updating on every label change and on enable.
 * The text width is estimated as fontSize times character count divided by 1.6, capped at the
 * label width. Example: a label at x 0, 200 wide, with font size 20 and 8 characters gives an
 * estimate of 100; with margin 10 the sprite's right edge lands at 100 - 10 - 100 = -10, and a
 * 40-wide sprite's centre goes to -30.
 */
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class UISpritePositioningRelativeToNGUILabel : MonoBehaviour
{
    private const float sizeCoef = 1.6f;

    #region Publics

    [Tooltip("UI label относительно которого идет позиционирование")]
    public UILabel label;
    [Tooltip("Отступ между Sprite и Label")]
    public float margin;

    #endregion

    #region Methods

    void Awake()
    {
        label.onChange += UpdatePosition;
    }

    void OnEnable()
    {
        UpdatePosition();
    }

    void UpdatePosition()
    {
        float width = label.width;

        float x = label.transform.localPosition.x;
        Vector3 v = transform.localPosition;

        int fontSize = label.fontSize;
        int count = label.text.Length;

        var labelInPixelSize = (fontSize * count) / sizeCoef;

        float labelX = x + (width / 2);
        float diff = labelX - margin - (labelInPixelSize > width ? width : labelInPixelSize);
        transform.localPosition = new Vector3(diff - HalfWidthOfMine, v.y, v.z);
    }

    private float HalfWidthOfMine
    {
        get
        {
            return GetComponent<UISprite>().width / 2f;
        }
    }
    #endregion
}
