/*
 * Caps the frame rate at 60 and sets an orthographic camera size based on the screen's
 * height-to-width ratio.
 */
using UnityEngine;

public class CameraScaleController : MonoBehaviour
{

	// Use this for initialization
	void Awake ()
	{
		Application.targetFrameRate = 60;
	}
	
	void Start ()
	{	
			if (GetComponent<Camera>() != null)
			{
			float requiredHeight = Screen.height;
			
			float pixelOrthoSize = requiredHeight / 2.0f / 65.0f;
		
			float screenRatio = (float)Screen.height / (float)Screen.width;
			
			// Example: a screen 1920 tall and 1080 wide gives 1.78, which falls in the ≥1.65 band
			// and yields 7.9. Ratios between 1.55 and 1.65 get 7.5.
			if (screenRatio >= 1.85f)
			{
				pixelOrthoSize = 8.59f;
			}
			else if (screenRatio >= 1.65f)
			{
				pixelOrthoSize = 7.9f;
			}
			else if (screenRatio <= 1.55f)
			{

				pixelOrthoSize = 7.3f;
			}
			else
			{
				pixelOrthoSize = 7.5f;
			}
			GetComponent<Camera>().orthographicSize = pixelOrthoSize;
			}

		
	}
}
