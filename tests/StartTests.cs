/*
 * Checks the startup path and the shared data. The first test runs a host script from the title
 * into the configuration screen. The second checks that profile fields come back through
 * LoadProfile after the in-memory profile has been replaced. The third checks that every
 * localization key read by costumes, enemy archetypes and the BLLocalize labels of four scenes
 * exists in English, Japanese and Polish.
 */
using UnityEngine;

using Xunit;

// The build, the data files and the host: what the rest runs on.
public class StartTests : GameTest
{
	[Fact]
	public void HostStartsTheTitleAndPressedStartOpensTheConfiguration()
	{
		// Run returns the output of all its steps together, so the audio and sign-in lines logged
		// while the title waits appear in the same text as the dump of ConfigurationRoot.
		string said = Run("wait 3", "send TitleScreenRoot PressedStart", "wait 2", "show ConfigurationRoot");
		Assert.Equal("ConfigurationScreen", Application.loadedLevelName);
		Assert.Contains("[audio] music TitleTheme", said);
		Assert.Contains("[games] sign in", said);
		Assert.Contains("Top (0, 500, 0) \"Difficulty\"", said);
	}

	[Fact]
	public void ProfileSavedReadsBackThroughLoadProfile()
	{
		ProfileManager manager = ProfileManager.GetInstance();
		manager.profile.numTotalKills = 12;
		manager.profile.kmTravelled = 150.5f;
		manager.profile.seenEnemies.Add("MON_ONI");
		manager.profile.tutorialFlags |= TutorialFlags.CostumeTutorial;
		manager.profile.wanCostume = "COS_NINJA";
		manager.profile.AddHighScore(new Score { points = 900, kills = 3 });
		// Swapping in a fresh Profile before LoadProfile means the asserted values can only come
		// from what was stored, not from the object still in memory.
		manager.profile = new Profile();
		manager.LoadProfile();
		Assert.Equal(12, manager.profile.numTotalKills);
		Assert.Equal(150.5f, manager.profile.kmTravelled);
		Assert.Contains("MON_ONI", manager.profile.seenEnemies);
		Assert.Equal(TutorialFlags.None | TutorialFlags.CostumeTutorial, manager.profile.tutorialFlags);
		Assert.Equal("COS_NINJA", manager.profile.wanCostume);
		Assert.Equal(3, manager.profile.highScores[0].kills);
		// The list still holds only COS_NORM, so setting wanCostume does not add the costume to
		// unlockedCostumes.
		Assert.Equal(new string[] { "COS_NORM" }, manager.profile.unlockedCostumes);
	}

	/// <summary>
	/// Walks the transform tree depth first and checks each BLLocalize component on every node; the
	/// key is passed as the failure message, so a failing run names the missing key.
	/// </summary>
	static void AssertKeysKnown(Transform inTransform, LocalizationManager inLocalization)
	{
		foreach (BLLocalize label in inTransform.GetComponents<BLLocalize>())
		{
			Assert.True(inLocalization.HasKey(label.mKey), label.mKey);
		}
		for (int i = 0; i < inTransform.childCount; i++)
		{
			AssertKeysKnown(inTransform.GetChild(i), inLocalization);
		}
	}

	[Fact]
	public void EveryKeyTheCodeAndTheLevelsReadHasItsTextInEachLanguage()
	{
		LocalizationManager localization = LocalizationManager.GetInstance();
		foreach (LocalizationRegion language in new LocalizationRegion[] { LocalizationRegion.English, LocalizationRegion.Japanese, LocalizationRegion.Polish })
		{
			// Every check below runs once per language, after that language's table has been
			// loaded.
			localization.LoadLocalization(language);
			foreach (Costume costume in ProfileManager.GetInstance().costumes)
			{
				foreach (string part in new string[] { "_NAME", "_DESC", "_EFFECT", "_REQ" })
				{
					// Each costume UID needs four suffixed keys, for example COS_NINJA_NAME
					// through COS_NINJA_REQ.
					Assert.True(localization.HasKey(costume.UID + part), costume.UID + part);
				}
			}
			for (int i = 0; i < EnemyManager.GetInstance().NumEnemyArchetypes(); i++)
			{
				Assert.True(localization.HasKey(EnemyManager.GetInstance().GetEnemyArchetypeForIndex(i).uid + "_DESC"));
			}
			// This text must keep its {0} placeholder in every language.
			Assert.Contains("{0}", localization.GetStringForKey("TWITTERSCORE_1"));
			foreach (string level in new string[] { "TitleScreen", "ConfigurationScreen", "MainGame", "WorldMap" })
			{
				// The scene is loaded at once, so Engine.roots lists its root objects before the
				// labels are checked.
				Engine.LoadLevelNow(level);
				foreach (GameObject root in Engine.roots)
				{
					AssertKeysKnown(root.transform, localization);
				}
			}
		}
	}
}
