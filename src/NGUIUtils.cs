/*
 * Provides helpers for NGUI widgets: finding the offset from a widget's pivot to its bottom-left
 * corner, and placing a transform at a pixel position through a UI camera.
 */
using UnityEngine;

public class NGUIUtils
{
	#region Methods

	public static Vector3 GetPivotOffset(UIWidget widget)
	{
		Vector3 offset = Vector3.zero;

		// Example: a 100x40 widget with a Center pivot gives (-50, -20, 0). Left-edge pivots leave
		// x at 0, and bottom-edge pivots leave y at 0.
		switch (widget.pivot)
		{
			case UIWidget.Pivot.Top:
			case UIWidget.Pivot.Center:
			case UIWidget.Pivot.Bottom:
				offset.x -= widget.width * 0.5f;
				break;
			case UIWidget.Pivot.BottomRight:
			case UIWidget.Pivot.Right:
			case UIWidget.Pivot.TopRight:
				offset.x -= widget.width;
				break;
		}

		switch (widget.pivot)
		{
			case UIWidget.Pivot.Left:
			case UIWidget.Pivot.Center:
			case UIWidget.Pivot.Right:
				offset.y -= widget.height * 0.5f;
				break;
			case UIWidget.Pivot.TopLeft:
			case UIWidget.Pivot.Top:
			case UIWidget.Pivot.TopRight:
				offset.y -= widget.height;
				break;
		}

		return offset;
	}

	public static void SetScreenPosition(Transform transform, Vector3 pos, Camera uiCamera)
	{
		// Converts pixels to viewport fractions clamped to 0..1, so off-screen points pin to the
		// nearest edge. z passes through as the viewport depth.
		pos.x = Mathf.Clamp01(pos.x / Screen.width);
		pos.y = Mathf.Clamp01(pos.y / Screen.height);

		transform.position = uiCamera.ViewportToWorldPoint(pos);

		// With an orthographic camera, the local x and y are rounded to whole units.
		if (uiCamera.orthographic)
		{
			Vector3 wpos = transform.localPosition;
			wpos.x = Mathf.Round(wpos.x);
			wpos.y = Mathf.Round(wpos.y);
			transform.localPosition = wpos;
		}
	}

	#endregion Methods
}
