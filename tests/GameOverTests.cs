/*
 * Plays short runs into a game over by pressing the debug menu's KillHealth button, then checks
 * the world map that follows, the game over screen, the scoring, and what is saved for the next
 * start. PlayToTheMap starts a quiet game, lets it run for the given time and reads the points
 * before the kill, because the game over scales them by difficulty. The map counts up before it
 * will close, so CloseTheMap keeps sending CloseMap until the game over screen shows. The last
 * test calls Restart, which saves PlayerPrefs and starts the host again, to read what persisted.
 */
using UnityEngine;
using Xunit;

// The game over and what is kept for the next start.
public class GameOverTests : GameTest
{
	// Plays until the debug menu takes every heart, and returns the points until then.
	int PlayToTheMap(float inSeconds)
	{
		// A quiet start delays enemy creation, so no monster arrives during the run.
		StartGame(true);
		Run("wait " + inSeconds);
		// The points are read before death, because the game over multiplies them by the
		// difficulty factor.
		int points = game.score.points;
		// "key d" opens the debug menu. The 1.5 second wait lets the world map appear.
		Run("key d", "gui KillHealth", "gui close", "wait 1.5");
		return points;
	}

	// Closes the map once it has counted up.
	void CloseTheMap()
	{
		// The loop stops after ten tries, so a map that never closes fails the checks that follow
		// instead of looping forever.
		for (int i = 0; i < 10 && !Host.Find("InGameRoot/GameOver").activeSelf; i++)
		{
			Run("send WorldMap CloseMap", "wait 1");
		}
	}

	[Fact]
	public void GameOverScoresTheRunShowsTheMapThenTheGameOverScreen()
	{
		profile.kmTravelled = 660f;
		PlayerPrefs.SetInt("Difficulty", 0);
		int points = PlayToTheMap(30f);
		// kmChange holds this run's distance, about 7 to 8 km for 30 seconds on Easy.
		float run = PlayerPrefs.GetFloat("kmChange");
		Assert.InRange(run, 7f, 8f);
		Assert.Equal(660f + run, profile.kmTravelled, 3);
		// The roughly 667.5 km total unlocks COS_NINJA but not COS_MATSURI.
		Assert.Contains("COS_NINJA", profile.unlockedCostumes);
		Assert.DoesNotContain("COS_MATSURI", profile.unlockedCostumes);
		// Easy multiplies by 0.75 and truncates, so 1001 points become 750.
		Assert.Equal((int)(points * 0.75f), game.score.points);
		// The map opens with Total below the new distance and counts up to it.
		Assert.True(float.Parse(Text("WorldMap/Total/Value")) < 660f + run - 0.5f);

		Run("send WorldMap CloseMap", "wait 1");
		// A close sent while the map is still counting does not reach the game over screen.
		Assert.False(Host.Find("InGameRoot/GameOver").activeSelf);
		Run("wait 3");
		float total = float.Parse(Text("WorldMap/Total/Value"));
		Assert.InRange(total, 660f + run - 0.2f, 660f + run);
		// Next is the distance to the next 1600/12 km boundary. At 667.5 km, 667.5 % 133.33 ≈
		// 0.83, so Next ≈ 132.5, checked to one decimal. Visited is 667.5 / 133.33 ≈ 5.006.
		Assert.Equal(1600f / 12f - total % (1600f / 12f), float.Parse(Text("WorldMap/Next/Value")), 1);
		Assert.StartsWith("5.0", Text("WorldMap/Visited/Value"));
		CloseTheMap();
		Assert.Null(Host.Find("WorldMap"));
		Assert.True(Host.Find("InGameRoot/GameOver").activeSelf);
		Assert.Equal("Kills 0", Text("InGameRoot/GameOver/Kills"));
		Assert.Equal(game.score.points.ToString(), Text("InGameRoot/GameOver/FinalScore"));
		Assert.Equal("Easy x0.75", Text("InGameRoot/GameOver/Difficulty"));
		// With an empty top ten, any score is a new best and lands at index 0. It is also the last
		// score submitted to PlayGameServices.
		Assert.True(Host.Find("InGameRoot/GameOver/NewBest").activeSelf);
		Assert.Equal(game.score.points, profile.highScores[0].points);
		Assert.Equal(game.score.points, PlayGameServices.submittedScores[PlayGameServices.submittedScores.Count - 1]);

		// Each share button prints a [url] line, and the Twitter text carries the final score.
		string said = Run("send InGameRoot TwitterButton", "send InGameRoot FacebookButton");
		Assert.Contains("[url] http://twitter.com/share?text=", said);
		Assert.Contains(game.score.points.ToString(), said);
		Assert.Contains("[url] http://studio.example/facebook", said);
		// ResetGame clears the score and hides the game over screen. After that, its exit
		// confirmation reports that it is not tappable.
		Run("send InGameRoot ResetGame", "wait 0.1");
		Assert.Equal(0, game.score.points);
		Assert.False(Host.Find("InGameRoot/GameOver").activeSelf);
		Assert.Contains("not tappable", Run("send InGameRoot/GameOver ExitConfirmation"));
	}

	[Fact]
	public void ARunPastTheLastAreaCountsUpAndClosesOntoTheGameOverScreen()
	{
		// 5999 km plus a 4 second run passes the last area. COS_EDO unlocks and the map still
		// closes onto the game over screen.
		profile.kmTravelled = 5999f;
		PlayToTheMap(4f);
		Assert.Contains("COS_EDO", profile.unlockedCostumes);
		CloseTheMap();
		Assert.True(Host.Find("InGameRoot/GameOver").activeSelf);
		Assert.Equal(game.score.points, profile.highScores[0].points);
	}

	[Fact]
	public void ExitFromTheGameOverScreenReturnsToTheTitle()
	{
		PlayToTheMap(1f);
		CloseTheMap();
		Run("send InGameRoot/GameOver ExitConfirmation", "wait 0.1");
		Assert.Equal("TitleScreen", Application.loadedLevelName);
	}

	[Fact]
	public void ProfileDifficultyVolumesAndLanguageAreThereAtTheNextStart()
	{
		PlayerPrefs.SetFloat("MusicVolume", 0.3f);
		PlayerPrefs.SetString("CurrentLocalization", "Polish");
		PlayerPrefs.SetInt("Difficulty", 2);
		// Hard multiplies by 1.25 and truncates, so 800 points give 1000.
		int best = (int)(PlayToTheMap(10f) * 1.25f);
		CloseTheMap();
		Assert.Equal(best, game.score.points);

		// The host restarts in the same working folder, so the checks below read what was saved to
		// disk.
		Restart();
		Assert.Equal(best, profile.highScores[0].points);
		Assert.Equal(1, profile.numPlays);
		Assert.NotEqual(TutorialFlags.None, profile.tutorialFlags);
		Assert.Equal(0.3f, AudioController.GetCategoryVolume("BGM"));
		Run("send TitleScreenRoot SkipAnimation", "send TitleScreenRoot OpenScores", "wait 0.1");
		Assert.Equal("1. " + best, Text("TitleScreenRoot/Scores/MovementFrame/ScoresGrid/0"));
		// The saved language is applied to the title buttons.
		Assert.Equal("Opcje", Text("TitleScreenRoot/Buttons/OPTIONS"));
		Run("send TitleScreenRoot PressedStart", "wait 1.5");
		// The saved index 2 highlights Hard. The difficulty tutorial, already seen, stays hidden.
		Assert.Equal(Color.white, Get<UISprite>("ConfigurationRoot/MovementFrame/Difficulty/Hard").color);
		Assert.False(Host.Find("ConfigurationRoot/DifficultyTutorial").activeSelf);
	}
}
