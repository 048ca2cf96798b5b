/*
 * Toggles a debug menu: pressing D, or holding three touches still long enough, creates
 * mDebugMenu, and the next trigger destroys that copy.
 */
using UnityEngine;

public class OnDeviceDebugGenerator : MonoBehaviour {

	public GameObject mDebugMenu;
	private GameObject mInstance;

	// Stationary touch counter
	private int mStationaryCount = 0;

	// for touch screen
	bool IsDebugTouch(){
		if (Input.touchCount < 3) {
			return false;
		}

		int count = 0;
		foreach (Touch t in Input.touches) {
			if (t.phase == TouchPhase.Stationary) {
				if (++count >= 3) {
					// Each frame whose leading touches include three stationary ones adds to the
					// counter (a fourth adds again); the 31st increment returns true and restarts
					// it.
					if (++mStationaryCount > 30) {
						mStationaryCount = 0;
						return true;
					}
				}
			}
			else break;
		}

		return false;
	}
	
	void Update () {

		if (Input.GetKeyDown("d") || IsDebugTouch())
		{

			if (mInstance != null)
			{
				Destroy(mInstance);
			}
			else
			{
				mInstance = (GameObject)Instantiate(mDebugMenu);
			}
		}

	}
}
