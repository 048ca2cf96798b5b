// Stand-in for the Play Games sign-in and leaderboard service: prints what it is asked and keeps
// the scores submitted.
using System.Collections.Generic;

public static class PlayGameServices
{
	public static List<long> submittedScores = new List<long>();

	public static void authenticate()
	{
		System.Console.WriteLine("[games] sign in");
	}

	public static void showLeaderboards()
	{
		System.Console.WriteLine("[games] leaderboards shown");
	}

	public static void submitScore(string inLeaderboardID, long inScore)
	{
		submittedScores.Add(inScore);
		System.Console.WriteLine("[games] score " + inScore + " submitted to " + inLeaderboardID);
	}
}
