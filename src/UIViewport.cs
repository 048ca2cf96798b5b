/*
 * On each late update, resizes this camera's viewport to the screen rectangle spanned by two
 * world-space markers as seen by a source camera. The orthographic size is scaled with the
 * rectangle's height.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[RequireComponent(typeof(Camera))]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;
	private Camera mCam;

	void Start ()
	{
		mCam = camera;
		// Falls back to the main camera when none is assigned.
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			// Screen position of the top left corner of the camera
			
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
            Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);
			
			// Calculate the camera's view coordinates
			Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height, (br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);
			// For example, a rect covering half the screen height with fullSize 1 gives an
			// orthographic size of 0.5.
			float targetSize = fullSize * rect.height;
			
			// Only proceed if needed
			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != targetSize) mCam.orthographicSize = targetSize;
		}
	}
}
