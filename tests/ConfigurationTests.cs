/*
 * Drives the configuration screen with the host's typed commands, then checks labels, sprite
 * colours, positions and saved PlayerPrefs after each step. Each test first calls
 * OpenConfiguration, which skips the title animation, presses start and waits 1.5 seconds, so
 * every check runs after that transition. The tests cover a difficulty choice that survives
 * reopening the screen, the costume grid with locked and worn entries, the back and next page flow
 * into the game, the stats panel, and the world map counters. The path constants are prefixes that
 * get child names appended.
 */
using UnityEngine;
using Xunit;

// The configuration screen.
public class ConfigurationTests : GameTest
{
	/// <summary>
	/// Each prefix ends in a slash so a child name can be added directly, as in kDifficulty +
	/// "Easy".
	/// </summary>
	const string kDifficulty = "ConfigurationRoot/MovementFrame/Difficulty/";
	const string kDetail = "ConfigurationRoot/CostumeDetail/";
	const string kGrid = "ConfigurationRoot/CostumeDetail/Scroll/CostumeGrid/";

	[Fact]
	public void DifficultyOpensOnMediumThenOnTheSavedChoice()
	{
		OpenConfiguration();
		// Medium is index 1. The freshly started program reads 1 and shows Medium white and Easy
		// gray, and Easy is index 0 after it is picked below.
		Assert.Equal(1, PlayerPrefs.GetInt("Difficulty"));
		Assert.Equal(Color.gray, Get<UISprite>(kDifficulty + "Easy").color);
		Assert.Equal(Color.white, Get<UISprite>(kDifficulty + "Medium").color);
		// The difficulty tutorial shows on the first opening only. At the end of this test it
		// stays hidden after being dismissed once.
		Assert.True(Host.Find("ConfigurationRoot/DifficultyTutorial").activeSelf);

		// SelectDifficulty takes the button's path as its argument. The tutorial is hidden first,
		// as a player would close it.
		Run("send ConfigurationRoot HideDifficultyTutorial", "send ConfigurationRoot SelectDifficulty " + kDifficulty + "Easy");
		Assert.Equal(0, PlayerPrefs.GetInt("Difficulty"));
		Assert.Equal(Color.white, Get<UISprite>(kDifficulty + "Easy").color);
		// The selection marker moves under Easy, at local x -200.
		Assert.Equal(-200f, Host.Find(kDifficulty + "Selection").transform.localPosition.x);

		// The short wait lets the return to the title finish before the screen is opened again.
		Run("send ConfigurationRoot PressedBack", "wait 0.1");
		// On reopening, the screen reads the saved 0, so Easy is now the white option and Medium
		// is gray.
		OpenConfiguration();
		Assert.Equal(Color.white, Get<UISprite>(kDifficulty + "Easy").color);
		Assert.Equal(Color.gray, Get<UISprite>(kDifficulty + "Medium").color);
		Assert.False(Host.Find("ConfigurationRoot/DifficultyTutorial").activeSelf);
	}

	[Fact]
	public void LockedCostumesShowTheirRequirementAndUnlockedOnesAreWorn()
	{
		// The ninja costume is unlocked before the screen opens, so the grid shows it as wearable
		// while later entries stay locked.
		profile.unlockedCostumes.Add("COS_NINJA");
		OpenConfiguration();
		// PressedNext slides to the second page, which holds the costume names and their tutorial.
		Run("send ConfigurationRoot PressedNext");
		Assert.True(Host.Find("ConfigurationRoot/CostumeTutorial").activeSelf);
		Assert.Equal("Normal", Text("ConfigurationRoot/MovementFrame/Costume/WanName"));

		// ShowCostumeDetail receives the change button's path. Opened from Wan's button, the grid
		// edits Wan's costume only, as the Nyan name shows below.
		Run("send ConfigurationRoot ShowCostumeDetail ConfigurationRoot/MovementFrame/Costume/WanChangeButton");
		// The grid holds one child for each costume in the ProfileManager's list.
		Assert.Equal(ProfileManager.GetInstance().costumes.Count, Host.Find(kGrid + "0").transform.parent.childCount);
		// Entry 0 is the worn COS_NORM and carries cos_box_B. The same sprite later moves to entry
		// 1 once that entry is worn.
		Assert.Equal("cos_box_B", Get<UISprite>(kGrid + "0").spriteName);
		// Entry 3 is still locked, so it is drawn gray.
		Assert.Equal(Color.gray, Get<UISprite>(kGrid + "3").color);

		// A locked entry shows its requirement and hides its effect, and the worn costume stays
		// COS_NORM.
		Run("send ConfigurationRoot/CostumeDetail SelectCostume " + kGrid + "3");
		Assert.Equal("Locked", Text(kDetail + "Name"));
		Assert.Equal("Visit 25 areas.", Text(kDetail + "Description"));
		Assert.Equal("?????", Text(kDetail + "Effect"));
		Assert.Equal("COS_NORM", profile.wanCostume);

		// Entry 1 is the unlocked ninja, so selecting it wears it and writes the profile into the
		// "Profile" PlayerPrefs string at once.
		Run("send ConfigurationRoot/CostumeDetail SelectCostume " + kGrid + "1");
		Assert.Equal("COS_NINJA", profile.wanCostume);
		Assert.Contains("COS_NINJA", PlayerPrefs.GetString("Profile"));
		Assert.Equal("cos_box_B", Get<UISprite>(kGrid + "1").spriteName);
		// The preview takes the same sprite as the selected entry's picture.
		Assert.Equal(Get<UI2DSprite>(kGrid + "1/Picture").sprite2D, Get<UI2DSprite>(kDetail + "Preview").sprite2D);
		Assert.Equal("Ninja", Text(kDetail + "Name"));

		Run("send ConfigurationRoot HideCostumeDetail");
		Assert.Equal("Ninja", Text("ConfigurationRoot/MovementFrame/Costume/WanName"));
		Assert.Equal("Normal", Text("ConfigurationRoot/MovementFrame/Costume/NyanName"));

		// A saved costume the list lacks leaves the selector outside the grid.
		profile.wanCostume = "COS_GONE";
		// Reopening the detail rebuilds it around an unknown UID. The test passes only if this
		// step and the selection after it raise no script error, which Dispose asserts.
		Run("send ConfigurationRoot ShowCostumeDetail ConfigurationRoot/MovementFrame/Costume/WanChangeButton");
		Run("send ConfigurationRoot/CostumeDetail SelectCostume " + kGrid + "3");
		Assert.Equal("Locked", Text(kDetail + "Name"));
	}

	[Fact]
	public void BackGoesAPageBackAndNextStartsTheGameInTheChosenCostumes()
	{
		// Nyan wears the unlocked Edo costume. The game started below must carry its SlowPower
		// ability.
		profile.unlockedCostumes.Add("COS_EDO");
		profile.nyanCostume = "COS_EDO";
		OpenConfiguration();
		// The 0.4 second waits let the page slide finish. On the second page the Next button reads
		// Start.
		Run("send ConfigurationRoot PressedNext", "wait 0.4");
		Assert.Equal("Start", Text("ConfigurationRoot/Next"));
		Run("send ConfigurationRoot PressedBack", "wait 0.4");
		Assert.Equal("Next", Text("ConfigurationRoot/Next"));
		// Going back returns the movement frame to x 0.
		Assert.Equal(0f, Host.Find("ConfigurationRoot/MovementFrame").transform.localPosition.x);
		// Back on the first page leaves for the title screen.
		Run("send ConfigurationRoot PressedBack", "wait 0.1");
		Assert.Equal("TitleScreen", Application.loadedLevelName);

		OpenConfiguration();
		// The first Next moves to the second page, and the second starts MainGame.
		Run("send ConfigurationRoot PressedNext", "send ConfigurationRoot PressedNext", "wait 0.2");
		Assert.Equal("MainGame", Application.loadedLevelName);
		// Wan was given no costume here, so it stays in COS_NORM.
		Assert.Equal("COS_NORM", InGameController.GetInstance().wan.costume.UID);
		Assert.Equal(CostumeAbility.SlowPower, InGameController.GetInstance().nyan.costume.costumeAbility);
	}

	[Fact]
	public void StatsShowTheProfileAndClose()
	{
		// Each stat gets a distinct value, so a label showing the wrong field fails.
		profile.numTotalKills = 42;
		profile.numItemsPicked = 7;
		profile.highestCombo = 3;
		profile.numPlays = 9;
		profile.highestDaysSurvived = 2;
		profile.highestChain = 11;
		OpenConfiguration();
		Run("send ConfigurationRoot ShowStatsScreen");
		string frame = "ConfigurationRoot/Stats/MovementFrame/";
		Assert.Equal("42", Text(frame + "Kills/Value"));
		Assert.Equal("7", Text(frame + "Items/Value"));
		Assert.Equal("3", Text(frame + "Combo/Value"));
		Assert.Equal("9", Text(frame + "Plays/Value"));
		Assert.Equal("2", Text(frame + "Days/Value"));
		Assert.Equal("11", Text(frame + "Chain/Value"));
		// OnClose animates the panel out and deactivates it within 0.4 seconds.
		Run("send ConfigurationRoot/Stats OnClose", "wait 0.4");
		Assert.False(Host.Find("ConfigurationRoot/Stats").activeSelf);
	}

	[Fact]
	public void WorldMapShowsTheDistancesAndTheAreasReached()
	{
		// Areas are 1600/12 ≈ 133.33 km apart. So 700 km gives Visited 700 / 133.33 = 5.25, and
		// Next = 133.33 − 700 % 133.33 = 133.33 − 33.33 = 100. This matches the formula
		// GameOverTests checks.
		profile.kmTravelled = 700f;
		OpenConfiguration();
		Run("send ConfigurationRoot ShowWorldMap", "wait 0.5");
		Assert.Equal("0.12", Text("WorldMap/Tours/Value"));
		Assert.Equal("5.25", Text("WorldMap/Visited/Value"));
		Assert.Equal("700.00", Text("WorldMap/Total/Value"));
		Assert.Equal("100.00", Text("WorldMap/Next/Value"));
		// Area 5 is the last one reached at 5.25 areas, and area 6 is not yet shown.
		Assert.True(Host.Find("WorldMap/Map/Area5").activeSelf);
		Assert.False(Host.Find("WorldMap/Map/Area6").activeSelf);
		// The WanNyan marker sits on the last area reached.
		Assert.Equal(Host.Find("WorldMap/Map/Area5").transform.position, Host.Find("WorldMap/WanNyan").transform.position);
		Assert.True(Host.Find("WorldMap/Help").activeSelf);

		// The help is closed before the map, and CloseMap destroys the whole WorldMap object. The
		// help is then not shown again on the next opening.
		Run("send WorldMap CloseMapTutorial", "send WorldMap CloseMap", "wait 0.4");
		Assert.Null(Host.Find("WorldMap"));
		Run("send ConfigurationRoot ShowWorldMap", "wait 0.5");
		Assert.False(Host.Find("WorldMap/Help").activeSelf);
	}
}
