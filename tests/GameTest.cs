using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the program afresh in a working folder of its own, runs typed commands through
// the host, and reads what they printed.
public abstract class GameTest : IDisposable
{
	static readonly TextWriter kConsole = Console.Out;
	readonly StringWriter mOutput = new StringWriter();
	readonly Host mHost = new Host();

	protected GameTest()
	{
		string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString());
		Directory.CreateDirectory(folder);
		Directory.SetCurrentDirectory(folder);
		Console.SetOut(mOutput);
		mHost.Start();
	}

	// The program ends in its own folder, and no script may have thrown.
	public void Dispose()
	{
		int errors = Engine.errors;
		Engine.Reset();
		Console.SetOut(kConsole);
		Assert.True(errors == 0, mOutput.ToString());
	}

	// Runs the commands and returns what they printed.
	protected string Run(params string[] inLines)
	{
		int start = mOutput.GetStringBuilder().Length;
		foreach (string line in inLines)
		{
			mHost.Run(line);
		}
		return mOutput.ToString().Substring(start);
	}

	// The program ends, saving its PlayerPrefs, and starts again.
	protected void Restart()
	{
		PlayerPrefs.Save();
		mHost.Start();
	}

	protected static T Get<T>(string inPath)
	{
		return Host.Find(inPath).GetComponent<T>();
	}

	protected static string Text(string inPath)
	{
		return Get<UILabel>(inPath).text;
	}

	protected static Profile profile
	{
		get { return ProfileManager.GetInstance().profile; }
	}

	protected string OpenConfiguration()
	{
		return Run("send TitleScreenRoot SkipAnimation", "send TitleScreenRoot PressedStart", "wait 1.5");
	}

	// From the title into a started game, the first-time tutorial closed; a quiet game makes no
	// spawners of its own, so a test places what it slashes.
	protected string StartGame(bool inbQuiet = false)
	{
		string said = OpenConfiguration() + Run("send ConfigurationRoot PressedNext", "send ConfigurationRoot PressedNext", "wait 2.2");
		if (inbQuiet)
		{
			game.mCreateEnemyDelay = 1000f;
		}
		return said + Run("send InGameRoot/Tutorial Close");
	}

	protected static InGameController game
	{
		get { return InGameController.GetInstance(); }
	}

	// A monster of the kind at the point, as a spawner brings it; it stands still unless given a speed.
	protected static Enemy Place(string inMonster, float inX, float inY, float inSpeed = 0f)
	{
		Spawner spawner = new Spawner();
		spawner.monsterID = inMonster;
		spawner.speed = inSpeed;
		spawner.startingPosition = new Vector3(inX, inY, 0f);
		game.SpawnEnemy(spawner);
		Enemy[] enemies = UnityEngine.Object.FindObjectsOfType<Enemy>();
		return enemies[enemies.Length - 1];
	}

	static string Touch(string inPhase, Vector3 inAt)
	{
		return string.Format(CultureInfo.InvariantCulture, "touch {0} {1} {2}", inPhase, inAt.x, inAt.y);
	}

	// A finger drags the hero from where it stands to the point.
	protected string Drag(string inHero, float inX, float inY)
	{
		Vector3 from = Host.Find(inHero).transform.position;
		Vector3 to = new Vector3(inX, inY, 0f);
		return Run(Touch("began", from), Touch("moved", (from + to) / 2f), Touch("ended", to));
	}

	// Both heroes dash to their points and return.
	protected string Dash(float inWanX, float inWanY, float inNyanX, float inNyanY)
	{
		return Drag("Wan", inWanX, inWanY) + Drag("Nyan", inNyanX, inNyanY) + Run("wait 1");
	}
}
