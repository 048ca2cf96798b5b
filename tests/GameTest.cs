using System;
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

	public void Dispose()
	{
		Console.SetOut(kConsole);
		Assert.True(Engine.errors == 0, mOutput.ToString());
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

	// From the title into a started game, the first-time tutorial closed.
	protected string StartGame()
	{
		return OpenConfiguration() + Run("send ConfigurationRoot PressedNext", "send ConfigurationRoot PressedNext", "wait 2.2", "send InGameRoot/Tutorial Close");
	}
}
