/*
 * Sets the attached camera's orthographic size once at start, based on the screen's
 * height-to-width ratio.
 */
using UnityEngine;

public class AspectRatioController : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		if(GetComponent<Camera>() != null)
		{
			float screenRatio = (float) Screen.height/ (float) Screen.width;
			float zoomDifference = 1.13f;
			// For example, 1920x1080 gives 1.78, which takes the 1.65 branch: 1.1 × 1.13 ≈ 1.24.
			// Ratios between 1.55 and 1.65 use 1.05.
			if(screenRatio >= 1.85f)
			{
				GetComponent<Camera>().orthographicSize = 1.25f*zoomDifference;
			}
			else if(screenRatio >= 1.65f)
			{
				GetComponent<Camera>().orthographicSize = 1.1f*zoomDifference;
			}
			else if(screenRatio <= 1.55f)
			{
				GetComponent<Camera>().orthographicSize = 0.9f*zoomDifference;
			}
			else
			{
				GetComponent<Camera>().orthographicSize = 1.05f*zoomDifference;
			}
		}
	}
}
