using UnityEngine;

/// <summary>
/// Attaching this script to a camera will make it render into a render texture,
/// applying the contents to the object with the 'UIPanel' referencing this camera.
/// Attaching it to a normal camera allows you to tweak some of its parameters.
/// </summary>

[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[RequireComponent(typeof(Camera))]
public class UIViewport : MonoBehaviour
{
	/// <summary>
	/// Source camera -- the one that will be rendered into the texture.
	/// </summary>

	public Camera sourceCamera;

	/// <summary>
	/// Can be used to specify top left and bottom right corners of the camera's viewport.
	/// </summary>

	public Transform topLeft, bottomRight;

	/// <summary>
	/// Full size of the camera when using 100% viewport.
	/// </summary>

	public float fullSize = 1f;

	Camera mCam;

	void Start ()
	{
		mCam = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	/// <summary>
	/// Runs after Update so the marker positions read here are the ones for this frame.
	/// </summary>
	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Screen y grows upward, so x comes from the top-left marker and y from the
			// bottom-right. On a 1000x500 screen with tl at (100,400) and br at (600,100), the
			// rect is (0.1, 0.2, 0.5, 0.6) and size is fullSize * 0.6.
			Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height,
				(br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);

			float size = fullSize * rect.height;
			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != size) mCam.orthographicSize = size;
		}
	}
}
