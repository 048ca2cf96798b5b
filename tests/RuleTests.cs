/*
 * Checks the rules of the main game by setting state directly on InGameController, the profile and
 * spawners, then watching the result. Wear unlocks and equips a costume for each hero before a
 * quiet start, so each ability applies from the first drag. The tests cover monster choice by
 * place and time of day, monster data that reads the same under any culture, movement, elites,
 * costume abilities and the top ten list.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

// The rules the main game rests on: monsters, costume abilities and the top ten.
public class RuleTests : GameTest
{
	void Wear(string inWan, string inNyan)
	{
		profile.unlockedCostumes.AddRange(new string[] { inWan, inNyan });
		profile.wanCostume = inWan;
		profile.nyanCostume = inNyan;
		StartGame(true);
	}

	[Fact]
	public void EachPlaceHasMonstersByDayAndByNight()
	{
		StartGame(true);
		// For every place up to Locale.Max, a modifier of 0.8 must give a day monster and 0.2 a
		// night one of that place.
		for (int i = 0; i < (int)Locale.Max; i++)
		{
			foreach (float time in new float[] { 0.8f, 0.2f })
			{
				game.gameTimeController.locale = (Locale)i;
				game.gameTimeController.mTimeModifier = time;
				EnemyArchetype monster = EnemyManager.GetInstance().GetRandomCurrentMonster();
				Assert.Equal((Locale)i, monster.locale);
				Assert.Equal(time > 0.3f, monster.isDay);
			}
		}
	}

	[Fact]
	public void MonsterDataReadsTheSameWhereACommaMarksDecimals()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		// A culture that uses a comma for decimals is set while the data loads, then restored in
		// finally so the rest of the test and Dispose run under the usual culture.
		CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		comma.NumberFormat.NumberDecimalSeparator = ",";
		comma.NumberFormat.NumberGroupSeparator = ".";
		CultureInfo.CurrentCulture = comma;
		try
		{
			StartGame(true);
			Place("MON_YUREI", 4f, 0f);
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
		EnemyArchetype monster = EnemyManager.GetInstance().GetEnemyArchetypeForUID("MON_YUREI");
		Assert.Equal(0.8f, monster.minimumSpeed);
		Assert.Equal(1.3f, monster.maximumSpeed);
		Assert.Equal(0.8f, monster.spawnTime);
	}

	[Fact]
	public void EveryMovementKindMoves()
	{
		StartGame(true);
		// One monster of each archetype is placed at x 4, and each must have moved after 0.5
		// seconds. The start positions come from the same array, so the indexes match.
		for (int i = 0; i < EnemyManager.GetInstance().NumEnemyArchetypes(); i++)
		{
			Spawner spawner = new Spawner();
			spawner.monsterID = EnemyManager.GetInstance().GetEnemyArchetypeForIndex(i).uid;
			spawner.startingPosition = new Vector3(4f, 0f, 0f);
			game.SpawnEnemy(spawner);
		}
		Enemy[] enemies = Object.FindObjectsOfType<Enemy>();
		Vector3[] starts = System.Array.ConvertAll(enemies, e => e.transform.position);
		Run("wait 0.5");
		for (int i = 0; i < enemies.Length; i++)
		{
			Assert.NotEqual(starts[i], enemies[i].transform.position);
		}
	}

	[Fact]
	public void AnEliteIsLargerAndHardierAndWorthAThousandMore()
	{
		StartGame(true);
		game.spawnElite = true;
		// The next spawn consumes the elite flag. This elite walks at speed 1, so each round waits
		// until it passes x 2, then dashes both heroes 0.3 units ahead of it.
		Enemy elite = Place("MON_CHOCHIN", 1f, 0f, 1f);
		Assert.False(game.spawnElite);
		Assert.Equal(1.5f, elite.transform.localScale.x);
		Assert.NotNull(Host.Find("UI Root/UICamera/EliteEffect(Clone)"));
		int points = game.score.points;
		int dashes = 0;
		for (; dashes < 5 && elite != null; dashes++)
		{
			while (elite.transform.position.x > 2f)
			{
				Run("wait 0.1");
			}
			Vector3 at = elite.transform.position;
			Dash(at.x - 0.3f, at.y, at.x - 0.3f, at.y);
		}
		// Three dashes are needed. The points gained are 1100 to 1230, a thousand above the range
		// for a plain kill.
		Assert.Equal(3, dashes);
		Assert.InRange(game.score.points - points, 1000 + 100, 1000 + 230);
	}

	[Fact]
	public void SpeedAndSlowPowerChangeTheDashTime()
	{
		// In SCIFI, Wan reaches x 2 within 0.15 seconds while Nyan in EDO is still left of 0.
		// Nyan's attack collider is 0.9 wide against Wan's 0.6.
		Wear("COS_SCIFI", "COS_EDO");
		Drag("Wan", 2f, 1.5f);
		Drag("Nyan", 2f, -1.5f);
		Run("wait 0.15");
		Assert.Equal(2f, Host.Find("Wan").transform.position.x, 2);
		Assert.True(Host.Find("Nyan").transform.position.x < 0f);
		Assert.Equal(0.9f, Get<BoxCollider2D>("Nyan/AttackCollider").size.x, 3);
		Assert.Equal(0.6f, Get<BoxCollider2D>("Wan/AttackCollider").size.x, 3);
	}

	[Fact]
	public void NightPowerAndChainLineWidenTheSlash()
	{
		Wear("COS_PRIEST", "COS_LEGEND");
		// A modifier of 0.3 is not day under the rule checked above, and it widens Wan's slash to
		// 0.9. A 3.5 second chain gauge makes Nyan's 0.6 × 1.8 = 1.08.
		game.gameTimeController.mTimeModifier = 0.3f;
		Drag("Wan", 2f, 1.5f);
		game.mChainGaugeTime = 3.5f;
		Drag("Nyan", 2f, -1.5f);
		Assert.Equal(0.9f, Get<BoxCollider2D>("Wan/AttackCollider").size.x, 3);
		Assert.Equal(0.6f * 1.8f, Get<BoxCollider2D>("Nyan/AttackCollider").size.x, 2);
	}

	[Fact]
	public void ChainGaugeAndFastChainSlowTheDrainAndFastChainDoublesTheChain()
	{
		Wear("COS_UNITY", "COS_SUIT");
		// A combo fills the gauge to kMaxChainGaugeTime. One second later it reads 7 − 1/8, and a
		// combo of 2 from a gauge of 1 gives 5.
		game.PlayComboEffect(2);
		Assert.Equal(InGameController.kMaxChainGaugeTime, game.mChainGaugeTime);
		Run("wait 1");
		Assert.Equal(7f - 1f / 8f, game.mChainGaugeTime, 2);
		game.mChainGaugeTime = 1f;
		game.PlayComboEffect(2);
		Assert.Equal(5f, game.mChainGaugeTime, 2);
	}

	[Fact]
	public void ComboHealAndComboItemActOnACombOfSeven()
	{
		Wear("COS_MEDICAL", "COS_MATSURI");
		// A combo of 6 does nothing. A combo of 7 heals one heart (4 to 5) and drops one field
		// item.
		game.PlayComboEffect(6);
		Assert.Equal(4, game.health);
		Assert.Empty(Object.FindObjectsOfType<FieldItem>());
		game.PlayComboEffect(7);
		Assert.Equal(5, game.health);
		Assert.Single(Object.FindObjectsOfType<FieldItem>());
	}

	[Fact]
	public void DefenseSometimesBlocksDamageAndAssassinSometimesKillsAtOnce()
	{
		// Seed 1 fixes the random rolls. Eight hits from 10 hearts leave at least 3, so some hits
		// were blocked.
		Run("seed 1");
		Wear("COS_ARMY", "COS_NINJA");
		game.AddHealth(3);
		game.AddHealth(3);
		for (int i = 0; i < 8; i++)
		{
			game.DealDamage(1);
		}
		Assert.InRange(game.health, 3, 10);
		int kills = 0;
		for (int i = 0; i < 20; i++)
		{
			Enemy oni = Place("MON_ONI", 0.5f, 1.5f);
			Run("wait 0.1");
			Dash(0.5f, 1.5f, 0.5f, -3f);
			// A destroyed oni compares equal to null under Unity's ==. Destroy clears any survivor
			// before the next try.
			kills += oni == null ? 1 : 0;
			Object.Destroy(oni);
		}
		Assert.InRange(kills, 1, 10);
	}

	[Fact]
	public void TheTopTenKeepsTheBestTenInOrder()
	{
		// true means the score took first place. After 500, 100 and 900, the ten scores 200 to 209
		// push out 100, 200 and 201. That leaves 900, 500 and 209 down to 202, and 50 is not kept.
		Assert.True(profile.AddHighScore(new Score { points = 500 }));
		Assert.False(profile.AddHighScore(new Score { points = 100 }));
		Assert.True(profile.AddHighScore(new Score { points = 900 }));
		for (int i = 0; i < 10; i++)
		{
			Assert.False(profile.AddHighScore(new Score { points = 200 + i }));
		}
		Assert.Equal(10, profile.highScores.Count);
		Assert.Equal(900, profile.highScores[0].points);
		Assert.Equal(202, profile.highScores[9].points);
		Assert.False(profile.AddHighScore(new Score { points = 50 }));
		Assert.Equal(10, profile.highScores.Count);
	}
}
