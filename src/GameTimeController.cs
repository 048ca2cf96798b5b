/*
 * Runs the day and night cycle. mTimeModifier moves between 0 (night) and 1 (day) at 1/kTimeOffset
 * per second and turns around at each end. UpdateLighting tints and dims the scene light from it.
 * Enemies, items and monster choice read the modifier and the locale. Full night picks a new
 * locale, and in the main game it also asks for an elite spawn. Full day counts a survived day.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameTimeController : MonoBehaviour
{
	[SerializeField]
    Light mLight;

	[SerializeField]
	Color mDuskColor;

	[SerializeField]
	Color mNightColor;

	public bool mbTimeDecreasing;
	/// <summary>
	/// Starts at 0.6, the top of the dusk band used by UpdateLighting.
	/// </summary>
	public float mTimeModifier = 0.6f;
	/// <summary>
	/// Seconds for a full sweep from 0 to 1 or back.
	/// </summary>
	public float kTimeOffset = 10f;
	Locale mLocale;

	public Locale locale 
	{
		get{return mLocale;}
		set{mLocale = value;}
	}
	

	void Start()
    {
        UpdateLighting();
	}

	/// <summary>
	/// While falling below 0.5 the color blends from dusk to night. While falling from 0.6 to 0.5
	/// it blends from white to dusk, and above 0.6 the factor goes negative and Color.Lerp clamps
	/// it to white. Otherwise it blends white to night by 1 minus the modifier. Intensity runs from
	/// 0.2 at 0 up to 0.4 at 1.
	/// </summary>
	public void UpdateLighting()
	{
		if (mbTimeDecreasing && mTimeModifier < .5f)
		{
			mLight.color = Color.Lerp(mDuskColor, mNightColor, 1f - (1f * (mTimeModifier / 0.5f)));
		}
		else if (mbTimeDecreasing && mTimeModifier > 0.5f)
		{
			mLight.color = Color.Lerp(Color.white, mDuskColor, 1f - (1f * ((mTimeModifier - 0.5f) /(0.6f - 0.5f))));
		}
		else
		{
			mLight.color = Color.Lerp(Color.white, mNightColor, 1f - mTimeModifier);
		}

		mLight.intensity = 0.4f - (0.2f - (0.2f * mTimeModifier));
	}

	/// <summary>
	/// Stops while the title screen or the main game is paused. The step is fixed deltaTime divided
	/// by kTimeOffset.
	/// </summary>
	void FixedUpdate()
	{
		if (Application.loadedLevelName.Equals("TitleScreen") && GameObject.Find ("TitleScreenRoot").GetComponent<TitleScreenController>().mbPaused)
		{
			return;
		}

		if (Application.loadedLevelName.Equals("MainGame") && InGameController.GetInstance().paused)
		{
			return;
		}

		float decreasingAmount = Time.deltaTime/kTimeOffset;
		bool bIsNewLocale = false;
		if (mbTimeDecreasing)
		{
			mTimeModifier -= decreasingAmount;
			if (mTimeModifier <= 0f)
			{
				mbTimeDecreasing = false;
				mTimeModifier = 0f;
				bIsNewLocale = true;

				if (Application.loadedLevelName.Equals("MainGame"))
				{
					InGameController.GetInstance().spawnElite = true;
				}
			}
			
		}
		else if (!mbTimeDecreasing)
		{
			mTimeModifier += decreasingAmount;
			if (mTimeModifier >= 1f)
			{
				mbTimeDecreasing = true;
				mTimeModifier = 1f;
				
				if (Application.loadedLevelName.Equals("MainGame"))
				{
					// From the second day on, each new day also asks for an elite spawn. The
					// profile's best day count is raised when it is exceeded.
					InGameController.GetInstance().score.numDays++;
					if (InGameController.GetInstance().score.numDays > 1)
					{
						InGameController.GetInstance().spawnElite = true;
					}
					if (ProfileManager.GetInstance().profile.highestDaysSurvived < InGameController.GetInstance().score.numDays)
					{
						ProfileManager.GetInstance().profile.highestDaysSurvived = InGameController.GetInstance().score.numDays;
					}
				}
			}
		}

		if (bIsNewLocale)
		{
			// Collects the locales 0 to 3 other than the current one, so the new locale always
			// differs from the old.
			List<Locale> allLocales = new List<Locale>();
			for (int i = 0; i < 4; i++)
			{
				if ((int)mLocale != i)
				{
					allLocales.Add ((Locale)i);
				}
			}

			mLocale = allLocales[Random.Range(0, allLocales.Count)];

		}

		UpdateLighting();
	}

}
