/*
 * Drives the title screen through script commands sent with Run: intro timing, the rope cut and
 * single level load on PressedStart, skipping, option sliders, language choice, profile reset,
 * collection, high scores, credits links and quit. Each test sends messages to TitleScreenRoot or
 * its children and advances time with wait. It then checks active flags, label text, PlayerPrefs
 * and the log text that Run returns. Restart re-creates the title within a test, so saved settings
 * can be read back.
 */
using UnityEngine;
using Xunit;

// The title screen.
public class TitleScreenTests : GameTest
{
	[Fact]
	public void IntroFlashesThenStartCutsTheRopeAndLoadsTheConfigurationOnce()
	{
		// At 1.9 s the white background is still mostly opaque and the buttons are hidden; after
		// 0.2 s more (2.1 s in all) the buttons show and the title music has started.
		Run("wait 1.9");
		Assert.True(Get<SpriteRenderer>("TitleScreenRoot/WhiteBG").color.a > 0.5f);
		Assert.False(Host.Find("TitleScreenRoot/Buttons").activeSelf);
		string said = Run("wait 0.2");
		Assert.True(Host.Find("TitleScreenRoot/Buttons").activeSelf);
		Assert.Equal("TitleTheme", AudioController.music);
		Assert.Contains("[games] sign in", said);

		Run("send TitleScreenRoot PressedStart", "wait 0.6");
		Assert.False(Host.Find("TitleScreenRoot/Rope").activeSelf);
		Assert.NotNull(Host.Find("TitleScreenRoot/Rope_A"));
		Assert.NotNull(Host.Find("TitleScreenRoot/Rope_B"));
		// A second press during the transition must not play the slash again, and the level must
		// not change yet; it only changes after a further 0.7 s, 1.3 s after the first press.
		Assert.DoesNotContain("slash", Run("send TitleScreenRoot PressedStart"));
		Assert.Equal("TitleScreen", Application.loadedLevelName);
		Run("wait 0.7");
		Assert.Equal("ConfigurationScreen", Application.loadedLevelName);
	}

	[Fact]
	public void SkipAnimationShowsTheButtonsAtOnce()
	{
		string said = Run("send TitleScreenRoot SkipAnimation");
		Assert.True(Host.Find("TitleScreenRoot/Buttons").activeSelf);
		Assert.False(Host.Find("TitleScreenRoot/SkipWindow").activeSelf);
		// Skipping puts the logo straight at its resting height of 300.
		Assert.Equal(300f, Host.Find("TitleScreenRoot/Logo").transform.localPosition.y);
		Assert.Contains("[audio] music TitleTheme", said);
		// Waiting past the point where the intro would start the music checks that skipping leaves
		// exactly one music start and no stop.
		said = Run("wait 2.1");
		Assert.DoesNotContain("TitleTheme", said);
		Assert.DoesNotContain("music stopped", said);
	}

	[Fact]
	public void SlidersSaveAndSetTheVolumesAndShowThemAfterARestart()
	{
		Run("send TitleScreenRoot SkipAnimation", "send TitleScreenRoot OpenOptions", "wait 0.1", "slide TitleScreenRoot/Options/MusicSlider 0.4");
		Assert.Equal(0.4f, PlayerPrefs.GetFloat("MusicVolume"));
		Assert.Equal(0.4f, AudioController.GetCategoryVolume("BGM"));
		string said = Run("slide TitleScreenRoot/Options/SoundSlider 0.7");
		// Split yields one more piece than there are matches, so 2 means the sound slider played
		// the slash exactly once.
		Assert.Equal(2, said.Split("[audio] play slash").Length);
		Assert.Equal(0.7f, PlayerPrefs.GetFloat("SFXVolume"));
		Assert.Equal(0.7f, AudioController.GetCategoryVolume("SFX"));
		Run("send TitleScreenRoot CloseOptions", "wait 0.5");
		// Once the options are closed the slider no longer takes input, so the stored music volume
		// stays at 0.4.
		Assert.Contains("not tappable", Run("slide TitleScreenRoot/Options/MusicSlider 0.2"));
		Assert.Equal(0.4f, PlayerPrefs.GetFloat("MusicVolume"));

		Restart();
		Run("send TitleScreenRoot SkipAnimation", "send TitleScreenRoot OpenOptions", "wait 0.1");
		Assert.Equal(0.4f, Get<UISlider>("TitleScreenRoot/Options/MusicSlider").value);
		Assert.Equal(0.7f, Get<UISlider>("TitleScreenRoot/Options/SoundSlider").value);
	}

	[Fact]
	public void LanguageButtonsReloadTheTitleInThatLanguage()
	{
		// The language button reloads the title, so the intro has to be skipped again after 0.1 s.
		Run("send TitleScreenRoot SkipAnimation", "send TitleScreenRoot JapaneseButton", "wait 0.1", "send TitleScreenRoot SkipAnimation");
		Assert.Equal("Japanese", PlayerPrefs.GetString("CurrentLocalization"));
		Assert.Equal("スタート", Text("TitleScreenRoot/Buttons/Start"));
		Assert.Equal("オプション", Text("TitleScreenRoot/Buttons/OPTIONS"));
		Run("wait 0.1");
		// Letter spacing is set per language after another 0.1 s: -4 and -12 in Japanese, against
		// 1 and 0 in Polish.
		Assert.Equal(-4, Get<UILabel>("TitleScreenRoot/Buttons/Start").spacingX);
		Assert.Equal(-12, Get<UILabel>("TitleScreenRoot/Buttons/OPTIONS").spacingX);

		Run("send TitleScreenRoot PolishButton", "wait 0.1", "send TitleScreenRoot SkipAnimation", "wait 0.1");
		Assert.Equal("Opcje", Text("TitleScreenRoot/Buttons/OPTIONS"));
		Assert.Equal(1, Get<UILabel>("TitleScreenRoot/Buttons/Start").spacingX);
		Assert.Equal(0, Get<UILabel>("TitleScreenRoot/Buttons/OPTIONS").spacingX);
	}

	[Fact]
	public void WithoutASavedChoiceTheSystemLanguageIsUsed()
	{
		// With no saved choice the system language decides; the finally block puts English back
		// even if Restart throws, so later tests start from English.
		PlayerPrefs.DeleteKey("CurrentLocalization");
		Application.systemLanguage = SystemLanguage.Japanese;
		try
		{
			Restart();
			Run("send TitleScreenRoot SkipAnimation");
		}
		finally
		{
			Application.systemLanguage = SystemLanguage.English;
		}
		Assert.Equal("スタート", Text("TitleScreenRoot/Buttons/Start"));
		// The language chosen this way is then saved like an explicit choice.
		Assert.Equal("Japanese", PlayerPrefs.GetString("CurrentLocalization"));
	}

	[Fact]
	public void ResetProfileAsksFirstAndOnConfirmStartsANewProfile()
	{
		profile.numPlays = 5;
		ProfileManager.GetInstance().SaveProfile();
		Run("send TitleScreenRoot SkipAnimation", "send TitleScreenRoot ResetProfileButton");
		Assert.True(Host.Find("TitleScreenRoot/ResetConfirmation").activeSelf);
		// Cancelling hides the dialog and leaves numPlays at 5; only ResetProfile deletes the
		// stored key and zeroes the count.
		Run("send TitleScreenRoot CancelResetProfile");
		Assert.False(Host.Find("TitleScreenRoot/ResetConfirmation").activeSelf);
		Assert.Equal(5, profile.numPlays);

		Run("send TitleScreenRoot ResetProfileButton", "send TitleScreenRoot ResetProfile", "wait 0.1");
		Assert.False(PlayerPrefs.HasKey("Profile"));
		Assert.Equal(0, profile.numPlays);
		Assert.False(Host.Find("TitleScreenRoot/ResetConfirmation").activeSelf);
	}

	[Fact]
	public void CollectionListsEveryoneAndOnlySeenOnesCanBeSelected()
	{
		profile.seenEnemies.Add("MON_ONI");
		Run("send TitleScreenRoot SkipAnimation", "send TitleScreenRoot OpenCollection", "wait 0.1");
		string grid = "TitleScreenRoot/Collection/MovementFrame/CollectionGrid/";
		// The grid holds two more entries than there are enemy archetypes; entry 0 is Wan and
		// entry 6 is MON_ONI.
		Assert.Equal(2 + EnemyManager.GetInstance().NumEnemyArchetypes(), Host.Find(grid + "0").transform.parent.childCount);
		Assert.Equal("MON_ONI", Get<UISprite>(grid + "6").spriteName);

		// Entry 2 has not been seen, so it cannot be selected and no detail panel opens.
		Assert.Contains("not tappable", Run("send TitleScreenRoot/Collection OnSelectItem " + grid + "2"));
		Assert.False(Host.Find("TitleScreenRoot/Collection/Detail").activeSelf);
		Run("send TitleScreenRoot/Collection OnSelectItem " + grid + "6");
		Assert.Equal("Oni", Text("TitleScreenRoot/Collection/Detail/Name"));
		Assert.Equal("A big horned ogre.", Text("TitleScreenRoot/Collection/Detail/Description"));
		Run("send TitleScreenRoot/Collection OnSelectItem " + grid + "0");
		Assert.Equal("Wan", Text("TitleScreenRoot/Collection/Detail/Name"));

		Run("send TitleScreenRoot/Collection/Detail CloseDetails", "send TitleScreenRoot/Collection Close", "wait 0.4");
		Assert.False(Host.Find("TitleScreenRoot/Collection").activeSelf);
	}

	[Fact]
	public void HighScoresListBestFirstAndTheLeaderboardOpens()
	{
		// Scores are added out of order (500, 900, 300); the list must show them best first with
		// their rank, so 900 is first and 300 third.
		foreach (int points in new int[] { 500, 900, 300 })
		{
			profile.AddHighScore(new Score { points = points });
		}
		Run("send TitleScreenRoot SkipAnimation", "send TitleScreenRoot OpenScores", "wait 0.1");
		Transform grid = Host.Find("TitleScreenRoot/Scores/MovementFrame/ScoresGrid").transform;
		Assert.Equal(3, grid.childCount);
		Assert.Equal("1. 900", grid.GetChild(0).GetComponent<UILabel>().text);
		Assert.Equal("3. 300", grid.GetChild(2).GetComponent<UILabel>().text);
		Assert.Contains("[games] leaderboards shown", Run("send TitleScreenRoot/Scores LeaderboardsButton"));
		Run("send TitleScreenRoot/Scores Hide", "wait 0.4");
		Assert.False(Host.Find("TitleScreenRoot/Scores").activeSelf);
	}

	[Fact]
	public void CreditsOpenAndCloseAndTheLinksOpenTheirPages()
	{
		Run("send TitleScreenRoot SkipAnimation", "send TitleScreenRoot OpenCredits", "wait 1.1");
		string said = Run("send TitleScreenRoot/Credits/MovementFrame/StudioLink OnClick", "send TitleScreenRoot TwitterButton", "send TitleScreenRoot FacebookButton");
		// The trailing newline makes this an exact match, so the Twitter and Facebook lines, which
		// share the same prefix, cannot satisfy it.
		Assert.Contains("[url] http://studio.example/\n", said);
		Assert.Contains("[url] http://studio.example/twitter", said);
		Assert.Contains("[url] http://studio.example/facebook", said);
		// The music link opens no page.
		Assert.DoesNotContain("[url]", Run("send TitleScreenRoot/Credits/MovementFrame/MusicLink OnClick"));
		Run("send TitleScreenRoot/Credits OnClose", "wait 1.1");
		Assert.False(Host.Find("TitleScreenRoot/Credits").activeSelf);
	}

	[Fact]
	public void QuitEndsTheProgram()
	{
		Run("send TitleScreenRoot SkipAnimation", "send TitleScreenRoot QuitButton");
		// Quitting only sets Engine.quit, which the test reads back.
		Assert.True(Engine.quit);
	}
}
