/*
 * Moves the sun and moon across the sky each frame, using GameTimeController's time modifier and
 * direction. It looks that controller up by object name every frame.
 */
using UnityEngine;

public class SunMoonController : MonoBehaviour {

	[SerializeField]
	private GameObject	mSun;
	[SerializeField]
	private GameObject	mMoon;

	private InGameController mInGameUIControllerCache;

	// Update is called once per frame
	void Update () {

		float lTimeModifier = GameObject.Find("GameTimeController").GetComponent<GameTimeController>().mTimeModifier;
		bool lbTimeDecreasing = GameObject.Find("GameTimeController").GetComponent<GameTimeController>().mbTimeDecreasing;

		// Start from -5
		float lSunX = -5;
		float lMoonX = -5;

		// Above 0.5 only the sun moves and the moon waits at x = -5; at 0.5 or below the roles
		// swap. x is -5 plus ten times the delta, so 0.8 while decreasing gives a delta of 0.3 and
		// x = -2.
		float lSunDelta = 0.0f;
		float lMoonDelta = 0.0f;

		// Set Sun position
		if (lTimeModifier > 0.50f)
		{
			if (lbTimeDecreasing)
			{
				lSunDelta = lTimeModifier - 0.5f;
			}
			else
			{
				lSunDelta = 1.0f - (lTimeModifier - 0.5f);
			}
		}
		else
		{
			if (lbTimeDecreasing)
			{
				lMoonDelta = 0.5f + lTimeModifier;
			}
			else
			{
				lMoonDelta = 0.5f - lTimeModifier;
			}
		}

		lSunX = lSunX + (10 * lSunDelta);
		lMoonX = lMoonX + (10 * lMoonDelta);

		mSun.transform.localPosition = new Vector3(lSunX, 5.5f, 10);
		mMoon.transform.localPosition = new Vector3(lMoonX, 5.5f, 10);
	}
}
