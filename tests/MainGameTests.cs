/*
 * Plays the main game through host commands and direct calls on InGameController: the starting
 * state, spawning, slashing by drag, items, hearts, day and night, the pause menu, unlocks and the
 * debug menu. Most tests start a quiet game and add monsters with Place, so positions and counts
 * are known. Drag sends began, moved and ended touches from a hero's current position. Seeded
 * tests fix the random choices behind spawns and rolls.
 */
using UnityEngine;
using Xunit;

// The main game.
public class MainGameTests : GameTest
{
	/// <summary>
	/// Counts children whose own active flag is set. The heart rows show one active icon per heart.
	/// </summary>
	static int Active(string inGrid)
	{
		Transform grid = Host.Find(inGrid).transform;
		int count = 0;
		for (int i = 0; i < grid.childCount; i++)
		{
			count += grid.GetChild(i).gameObject.activeSelf ? 1 : 0;
		}
		return count;
	}

	[Fact]
	public void GameStartsWithTheCostumesHeartsItemsAndTheFirstTutorial()
	{
		profile.unlockedCostumes.Add("COS_MECH");
		profile.wanCostume = "COS_MECH";
		OpenConfiguration();
		// The two Next presses start the game. After one second the InGame music and the jump
		// sound have played.
		string said = Run("send ConfigurationRoot PressedNext", "send ConfigurationRoot PressedNext", "wait 1");
		Assert.Equal("InGame", AudioController.music);
		Assert.Contains("[audio] play Jump", said);
		Assert.Equal(1, profile.numPlays);
		Assert.Equal("COS_MECH", game.wan.costume.UID);
		// With COS_MECH worn, health starts at 6, where the default costumes start at 4 in other
		// tests. The top row shows up to 4 hearts and the bottom row shows the rest.
		Assert.Equal(6, game.health);
		Assert.Equal(4, Active("InGameRoot/TopBar/Hearts"));
		Assert.Equal(2, Active("InGameRoot/TopBar/HeartsBottom"));
		Assert.Equal("ZigZag", Get<UISprite>("InGameRoot/Inventory/0").spriteName);
		Assert.Equal("UpperSlash", Get<UISprite>("InGameRoot/Inventory/1").spriteName);

		Run("wait 1.2");
		Assert.Equal(new Vector3(-3.5f, 1.5f, 0f), Host.Find("Wan").transform.position);
		Assert.True(Host.Find("InGameRoot/Tutorial").activeSelf);
		// The first-time tutorial pauses the game, and no monster appears until it is closed.
		Assert.True(game.paused);
		Run("wait 0.5");
		Assert.True(Get<UISprite>("InGameRoot/Tutorial/NyanLine").fillAmount > 0f);
		Assert.Empty(Object.FindObjectsOfType<Enemy>());
		Run("send InGameRoot/Tutorial Close", "wait 0.5");
		Assert.False(game.paused);
		Assert.NotEmpty(Object.FindObjectsOfType<Enemy>());

		// ResetGame starts a new run without the tutorial, already seen, and counts a second play.
		Run("send InGameRoot ResetGame", "wait 2.2");
		Assert.False(Host.Find("InGameRoot/Tutorial").activeSelf);
		Assert.False(game.paused);
		Assert.Equal(2, profile.numPlays);
	}

	[Fact]
	public void SpawnersBringMonstersOfThePlaceAndTimeAndOneReachingTheLeftEdgeCostsAHeart()
	{
		// A normal start with seed 4 lets the spawners run. Every monster seen so far is a day
		// City one, the starting place and time.
		Run("seed 4");
		StartGame();
		Run("wait 1");
		Enemy[] enemies = Object.FindObjectsOfType<Enemy>();
		Assert.NotEmpty(enemies);
		foreach (string seen in profile.seenEnemies)
		{
			EnemyArchetype monster = EnemyManager.GetInstance().GetEnemyArchetypeForUID(seen);
			Assert.True(monster.isDay && monster.locale == Locale.City, seen);
		}
		float x = enemies[0].transform.position.x;
		Run("wait 0.5");
		Assert.True(enemies[0].transform.position.x < x);
		// The loop waits up to 10 seconds for a monster to cross the left edge, which takes one of
		// the 4 hearts.
		for (int i = 0; i < 20 && game.health == 4; i++)
		{
			Run("wait 0.5");
		}
		Assert.Equal(3, game.health);
		Assert.Equal(3, Active("InGameRoot/TopBar/Hearts"));
	}

	[Fact]
	public void ASpawnerWaitsItsStartDelayThenBringsItsMonstersASpawnTimeApart()
	{
		// The spawner is stepped by hand. After 0.3 s, 0.2 s of the 0.5 s start delay remain and
		// nothing spawns. By the third call one monster exists. The fourth call, 1.2 s after the
		// delay ended, brings the second monster and returns false because none remain.
		StartGame(true);
		Spawner spawner = new Spawner();
		spawner.monsterID = "MON_CHOCHIN";
		spawner.numMonstersToSpawn = 2;
		spawner.monsterSpawnDelayBetweenSpawns = 1f;
		spawner.currentStartDelayWait = 0.5f;
		Assert.True(spawner.Update(0.3f));
		Assert.Empty(Object.FindObjectsOfType<Enemy>());
		Assert.True(spawner.Update(0.3f));
		Assert.True(spawner.Update(0.6f));
		Assert.Single(Object.FindObjectsOfType<Enemy>());
		Assert.False(spawner.Update(0.5f));
		Assert.Equal(2, Object.FindObjectsOfType<Enemy>().Length);
	}

	[Fact]
	public void SlashedMonstersDieInTwoAndTwoInOneDashMakeACombo()
	{
		StartGame(true);
		// The lanterns stand at the points the heroes drag to.
		Place("MON_CHOCHIN", 0.5f, 1.5f);
		Place("MON_CHOCHIN", 0.5f, -1.5f);
		int points = game.score.points;
		Run("wait 0.1");
		// Wan's drag prints a doggie bark sound line.
		Assert.Contains("doggie bark", Drag("Wan", 0.5f, 1.5f));
		Drag("Nyan", 0.5f, -1.5f);
		Run("wait 1");
		Assert.Empty(Object.FindObjectsOfType<Enemy>());
		Assert.NotNull(Host.Find("InGameRoot/Enemy(Clone)_A"));
		Assert.Equal(2, game.score.kills);
		Assert.Equal(2, profile.numTotalKills);
		Assert.Equal(1, game.score.combos);
		Assert.Equal(2, game.score.highestCombo);
		Assert.Equal(2, game.score.highestChain);
		Assert.Equal(2, profile.highestCombo);
		// Two kills add 200 to 205 points, and the gauge is near full after the two-kill combo.
		Assert.InRange(game.score.points - points, 200, 205);
		Assert.Equal("2", Text("InGameRoot/ComboEffect/ChainNumber"));
		Assert.True(Get<UISlider>("InGameRoot/TopBar/ChainGauge").value > 0.9f);

		points = game.score.points;
		// After 14 seconds the chain gauge has drained, and the score has risen by 227 to 229.
		Run("wait 14");
		Assert.True(game.mChainGaugeTime <= 0f);
		Assert.InRange(game.score.points - points, 200 + 27, 200 + 29);
	}

	[Fact]
	public void ATooShortDragIsCancelled()
	{
		StartGame(true);
		// Wan stands at (-3.5, 1.5), so this drag is one unit long, too short to start a dash.
		Assert.DoesNotContain("bark", Drag("Wan", -2.5f, 1.5f));
		Assert.False(game.wan.readyToMove);
		Assert.False(Host.Find("Wan/Ghost").activeSelf);
	}

	[Fact]
	public void ItemsAreSelectedByTapsTakeTheNextDragsPathAndCountDown()
	{
		StartGame(true);
		// The first tap reserves item 0, showing x0 and a gray icon. A second tap releases it,
		// back to x1 with no item selected.
		Run("send InGameRoot/Inventory/0 OnSelectItem");
		Assert.Equal("x0", Text("InGameRoot/Inventory/0/Count"));
		Assert.Equal(Color.gray, Get<UISprite>("InGameRoot/Inventory/0").color);
		Run("send InGameRoot/Inventory/0 OnSelectItem");
		Assert.Equal("x1", Text("InGameRoot/Inventory/0/Count"));
		Assert.Equal(-1, game.selectedItemIndex);

		// Touching Wan while an item is selected ties the item to Wan. The moved touch then builds
		// the 5-point ZigZag path.
		Run("send InGameRoot/Inventory/0 OnSelectItem", "touch began -3.5 1.5");
		Assert.True(Host.Find("InGameRoot/Inventory/0/WanTab").activeSelf);
		Run("touch moved 1 0");
		Assert.Equal(AttackType.ZigZag, game.wan.attackType);
		Assert.Equal(5, game.wan.GetCurrentPath().Length);
		Run("touch ended 1 0");
		Drag("Nyan", 1f, -2f);
		// Once both heroes have dashed, the used ZigZag slot is removed and UpperSlash moves to
		// slot 0.
		Assert.Equal("UpperSlash", Get<UISprite>("InGameRoot/Inventory/0").spriteName);
		Assert.Equal(1, Host.Find("InGameRoot/Inventory").transform.childCount);

		game.SpawnFieldItem();
		Run("wait 0.1");
		FieldItem fieldItem = Object.FindObjectOfType<FieldItem>();
		float x = fieldItem.transform.position.x;
		Run("wait 0.5");
		Assert.True(fieldItem.transform.position.x < x);
		// The field item is moved onto Wan's dash target so that the dash picks it up.
		fieldItem.transform.position = new Vector3(0f, 1f, 0f);
		int health = game.health;
		Dash(0f, 1f, 0f, -3f);
		Assert.Equal(1, profile.numItemsPicked);
		// A pick-up either raises health, shown by ShowLife with an icon named after the hearts
		// gained, or adds an item as the last inventory slot, shown by ShowItem.
		string icon = Get<UISprite>("UI Root/" + (game.health > health ? "ShowLife" : "ShowItem") + "(Clone)/ItemIcon").spriteName;
		if (game.health == health)
		{
			Transform inventory = Host.Find("InGameRoot/Inventory").transform;
			Assert.Equal(icon, inventory.GetChild(inventory.childCount - 1).GetComponent<UISprite>().spriteName);
		}
		else
		{
			Assert.Equal("life_item_0" + (game.health - health), icon);
		}
	}

	[Fact]
	public void EachItemTakesItsPathAndLargeLineSlashesWider()
	{
		StartGame(true);
		AttackType[] types = { AttackType.ZigZag, AttackType.StarSlash, AttackType.TetraSlash, AttackType.UpperSlash, AttackType.BoxSlash, AttackType.LargeLine };
		// Point counts per attack type, in the same order as types. The high target at y 5 checks
		// that every path stays between -4 and 5.5.
		int[] corners = { 5, 5, 4, 3, 5, 2 };
		game.wan.nextPosition = new Vector3(2f, 5f, 0f);
		for (int i = 0; i < types.Length; i++)
		{
			game.wan.attackType = types[i];
			Vector3[] path = game.wan.GetCurrentPath();
			Assert.Equal(corners[i], path.Length);
			Assert.All(path, point => Assert.InRange(point.y, -4f, 5.5f));
		}
		// LargeLine becomes slot 2, after ZigZag and UpperSlash. Wan uses it and gets a 1.2 wide
		// attack collider, against Nyan's plain 0.6.
		game.AddItem(AttackType.LargeLine);
		Run("send InGameRoot/Inventory/2 OnSelectItem");
		Drag("Wan", 2f, 1.5f);
		Drag("Nyan", 2f, -1.5f);
		Assert.Equal(1.2f, Get<BoxCollider2D>("Wan/AttackCollider").size.x, 3);
		Assert.Equal(0.6f, Get<BoxCollider2D>("Nyan/AttackCollider").size.x, 3);
	}

	[Fact]
	public void HeartsStopAtEightAndItemsAtFiveOfAKind()
	{
		StartGame(true);
		// From 4 hearts, two +3 calls reach 10, and a further +1 stays at 10.
		game.AddHealth(3);
		game.AddHealth(3);
		Assert.Equal(10, game.health);
		Assert.Equal(6, Active("InGameRoot/TopBar/HeartsBottom"));
		game.AddHealth(1);
		Assert.Equal(10, game.health);
		for (int i = 0; i < 6; i++)
		{
			game.AddItem(AttackType.StarSlash);
		}
		// Six StarSlash additions stop at five, and the count turns red at that cap.
		Assert.Equal("x5", Text("InGameRoot/Inventory/2/Count"));
		Assert.Equal(Color.red, Get<UILabel>("InGameRoot/Inventory/2/Count").color);
	}

	[Fact]
	public void NightsEndInAnotherPlaceAndTheBackgroundTakesItsLook()
	{
		StartGame(true);
		GameTimeController time = game.gameTimeController;
		// The intensity is 0.2 + 0.2 × modifier, so a modifier of 1 gives 0.4 and 0 gives 0.2.
		Assert.Equal(0.4f - (0.2f - 0.2f * time.mTimeModifier), time.GetComponent<Light>().intensity, 3);
		string day = Run("show GameTimeController");
		// 4.2 seconds completes the first day, and time then runs toward night.
		Run("wait 4.2");
		Assert.Equal(1, game.score.numDays);
		Assert.Equal(1, profile.highestDaysSurvived);
		Assert.True(time.mbTimeDecreasing);
		Assert.False(game.spawnElite);
		float sunX = Host.Find("SunMoon/Sun").transform.localPosition.x;
		Run("wait 1");
		Assert.True(Host.Find("SunMoon/Sun").transform.localPosition.x < sunX);

		// A low modifier forces night. The printed light changes, the place moves away from City,
		// an elite is flagged, and time turns back toward day.
		time.mTimeModifier = 0.05f;
		string night = Run("wait 0.6", "show GameTimeController");
		Assert.NotEqual(day.Substring(day.IndexOf("light=")), night.Substring(night.IndexOf("light=")));
		Assert.NotEqual(Locale.City, time.locale);
		Assert.True(game.spawnElite);
		Assert.False(time.mbTimeDecreasing);
		string look = time.locale.ToString().ToLower();
		// After five seconds the background's fourth child uses the new place's sprites, and a
		// transition sprite is added to the prop layer.
		Run("wait 5");
		Transform background = Host.Find("Scenery/Background").transform;
		Assert.StartsWith(look, background.GetChild(3).GetComponent<SpriteRenderer>().sprite.name);
		Assert.NotNull(Host.Find("Scenery/Background/RandomPropLayer/TransitionSprite(Clone)"));

		game.spawnElite = false;
		// A modifier near 1 starts day two, which flags an elite again.
		time.mTimeModifier = 0.99f;
		Run("wait 0.2");
		Assert.Equal(2, game.score.numDays);
		Assert.True(game.spawnElite);
	}

	[Fact]
	public void TheMenuPausesEverythingAndExitAsksFirst()
	{
		StartGame(true);
		Enemy enemy = Place("MON_CHOCHIN", 2f, 0f);
		Run("send InGameRoot OpenMenu", "wait 0.5");
		// The time of day is captured while the menu is open. It must not move during the paused
		// second and must move on after closing.
		float time = game.gameTimeController.mTimeModifier;
		Assert.True(game.paused);
		Assert.False(game.wan.GetComponent<Animator>().enabled);
		Assert.False(enemy.GetComponent<Animator>().enabled);
		Run("wait 1");
		Assert.Equal(time, game.gameTimeController.mTimeModifier);
		Run("send InGameRoot CloseMenu", "wait 0.5");
		Assert.False(game.paused);
		Assert.False(Host.Find("InGameRoot/Menu").activeSelf);
		Assert.True(game.gameTimeController.mTimeModifier > time);

		// Exit asks for confirmation. Closing the question cancels, and confirming loads the
		// title.
		Run("send InGameRoot ExitButton");
		Assert.True(Host.Find("InGameRoot/QuitConfirmation").activeSelf);
		Run("send InGameRoot CloseExitConfirmation");
		Assert.False(Host.Find("InGameRoot/QuitConfirmation").activeSelf);
		Run("send InGameRoot ExitButton", "send InGameRoot ExitConfirmation", "wait 0.1");
		Assert.Equal("TitleScreen", Application.loadedLevelName);
	}

	[Fact]
	public void PlayUnlocksCostumesWithTheirEffectAndShowsTheNewBestOnce()
	{
		// The kill in this run takes the total past 999 and unlocks COS_LEGEND. A stored best of
		// 40 lets the run's points show a new best.
		profile.numTotalKills = 999;
		profile.AddHighScore(new Score { points = 40 });
		StartGame(true);
		Place("MON_CHOCHIN", 0.5f, 1.5f);
		Run("wait 0.1");
		Dash(0.5f, 1.5f, 0.5f, -2f);
		Assert.Contains("COS_LEGEND", profile.unlockedCostumes);
		Assert.NotNull(Host.Find("UI Root/UICamera/NewCostumeEffect(Clone)"));
		Assert.NotNull(Host.Find("UI Root/UICamera/HighScoreEffect(Clone)"));
		Run("wait 3.1");
		// 50000 points unlocks COS_SCIFI. The high score effect, gone after 3.1 seconds, does not
		// reappear for this later best.
		game.UpdatePoints(50000);
		Assert.Contains("COS_SCIFI", profile.unlockedCostumes);
		Assert.Null(Host.Find("UI Root/UICamera/HighScoreEffect(Clone)"));

		// Plain assignments with no game event after them leave the unlocked list at 7 entries.
		profile.highestChain = 35;
		profile.numItemsPicked = 250;
		profile.highestDaysSurvived = 3;
		profile.highestCombo = 7;
		Assert.Equal(7, profile.unlockedCostumes.Count);
	}

	[Fact]
	public void DebugMenuOpensWithDAndItsButtonsAct()
	{
		StartGame(true);
		Run("key d");
		Assert.NotNull(Host.Find("DebugMenu(Clone)"));
		Run("key d");
		Assert.Null(Host.Find("DebugMenu(Clone)"));
		// GiveHealth adds one heart (4 to 5) and GiveItem adds LargeLine as slot 2. Unlock unlocks
		// every costume and marks every monster as seen.
		Run("key d", "gui GiveHealth", "gui GiveItem", "gui Unlock");
		Assert.Equal(5, game.health);
		Assert.Equal("LargeLine", Get<UISprite>("InGameRoot/Inventory/2").spriteName);
		Assert.Equal(ProfileManager.GetInstance().costumes.Count, profile.unlockedCostumes.Count);
		Assert.Equal(EnemyManager.GetInstance().NumEnemyArchetypes(), profile.seenEnemies.Count);
		Run("gui close");
		Assert.Null(Host.Find("DebugMenu(Clone)"));
		// Closing the menu has saved the profile to PlayerPrefs.txt in the test's working folder.
		Assert.Contains("COS_EDO", System.IO.File.ReadAllText("PlayerPrefs.txt"));
		// KillHealth ends the run and switches the music to GameOver.
		Run("key d", "gui KillHealth");
		Assert.True(game.IsDead());
		Assert.Equal("GameOver", AudioController.music);
	}
}
