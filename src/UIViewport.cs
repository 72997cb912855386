using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	/// <summary>
	/// The source camera whose rectangle will be used as a guide for the Viewport.
	/// Set to "main" by default
	/// </summary>

	public Camera sourceCamera;

	/// <summary>
	/// Top-left point, used as a guide, in world space.
	/// </summary>

	public Transform topLeft;

	/// <summary>
	/// Bottom-right point, used as a guide, in world space.
	/// </summary>

	public Transform bottomRight;

	/// <summary>
	/// Rectangle that will be used as full size.
	/// </summary>

	public float fullSize = 1.0f;

	Camera mCam;

	void Start () 
	{
		mCam = GetComponent<Camera>();
		if (sourceCamera == null)
		{
			sourceCamera = Camera.main;
		}
	}


	void LateUpdate ()
	{
		// Without both guides the camera keeps its last rect, size and enabled state.
		if (topLeft != null && bottomRight != null)
		{
			// Only the top-left guide's active state switches the camera on or off.
			if (topLeft.gameObject.activeInHierarchy)
			{
			// Screen position of the specified transform positions
			Vector3 p0 = sourceCamera.WorldToScreenPoint(topLeft.position);
			// Screen points are divided by the screen size to give a 0..1 viewport rect with its
			// origin at bottom-left, so the bottom-right guide supplies y. Example: p0 (100, 500)
			// and p1 (300, 200) on a 1000×1000 screen give x 0.1, y 0.2, width 0.2, height 0.3,
			// and an orthographic size of 0.3 × fullSize.
			Vector3 p1 = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Screen-space rectangle
			Rect scrRect = new Rect(p0.x / Screen.width, p1.y / Screen.height,
				(p1.x - p0.x) / Screen.width, (p0.y - p1.y) / Screen.height);

			// The height of the screen, if in the source camera's view.
			float size = fullSize * scrRect.height;

			// If there is any change in the rectangle
			if (scrRect != mCam.rect)
			{
				mCam.rect = scrRect;
			}

			// If the orthographic size has also changed
			if (mCam.orthographicSize != size)
			{
				mCam.orthographicSize = size;
			}
			mCam.enabled = true;
			}
			else
			{
				mCam.enabled = false;
			}
		}
	}
}
