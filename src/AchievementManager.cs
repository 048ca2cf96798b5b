/*
 * Loads achievement definitions from a backtick-separated text resource into a list of Achievement
 * objects, reached through a lazily created singleton. It also maps type names to enum values and
 * forwards leaderboard display to PlayGameServices.
 */
using System.Collections.Generic;
using UnityEngine;
public class AchievementManager : MonoBehaviour
{
	private static AchievementManager instance = null;
	private List<Achievement> mAchievements = new List<Achievement>();

	/// <summary>
	/// Comparisons are exact and case-sensitive, so any unlisted name, such as "chain", falls
	/// through to AchievementType.None.
	/// </summary>
	public static AchievementType GetAchievementTypeForString(string inAchievementType)
	{
		if (inAchievementType.Equals("Chain"))
		{
			return AchievementType.Chain;
		}
		else if (inAchievementType.Equals("TotalKill"))
		{
			return AchievementType.TotalKill;
		}
		else if (inAchievementType.Equals("EncounterAll"))
		{
			return AchievementType.EncounterAll;
		}
		else if (inAchievementType.Equals("OneLifeKill"))
		{
			return AchievementType.OneLifeKill;
		}
		else if (inAchievementType.Equals("Collect"))
		{
			return AchievementType.Collect;
		}
		else if (inAchievementType.Equals("Life"))
		{
			return AchievementType.Life;
		}
		else if (inAchievementType.Equals("MaxItems"))
		{
			return AchievementType.MaxItems;
		}
		return AchievementType.None;
	}

	public static AchievementManager GetInstance()
	{
		if (instance == null)
		{
			// An instance already in the scene is returned without InitializeAchievements being
			// called here.
			instance = FindObjectOfType(typeof(AchievementManager)) as AchievementManager;

			if (instance == null)
			{
				instance = new GameObject("AchievementManager").AddComponent<AchievementManager>();
				instance.InitializeAchievements();
				// Keeps the created object across scene loads, so later calls reuse the same list.
				DontDestroyOnLoad(instance.gameObject);
			}
		}

		return instance;
	}

	public void InitializeAchievements()
	{
		mAchievements.Clear();
		TextAsset pCSV = Resources.Load("WanNyanSlashAchievements") as TextAsset;
		string[] csvRows = pCSV.ToString().Split('\n');
		// Starts at 1 to skip the header row; a row with no backtick splits into one field and is
		// ignored.
		for (int i = 1; i < csvRows.Length; i++)
		{
			string[] pAchievementStrings = csvRows[i].Split('`');
			if (pAchievementStrings.Length > 1)
			{
				Achievement pAchievement = new Achievement();
				pAchievement.achievementUID = pAchievementStrings[0];
				// Column 1 is not read; column 2 gives the type and column 3 the parameter.
				pAchievement.achievementType = GetAchievementTypeForString(pAchievementStrings[2]);
				pAchievement.parameter = pAchievementStrings[3];
				mAchievements.Add(pAchievement);
			}
		}
	}

	public void OpenLeaderboardUI()
	{
		PlayGameServices.showLeaderboards();
	}

	public void ReportAchievement()
	{
	}
}
