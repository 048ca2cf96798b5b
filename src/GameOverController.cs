/*
 * Fills the game-over screen each time it is enabled. It takes the final Score from
 * InGameController and records it in the profile. It shows the high-score label when the profile
 * reports a new best, submits the points to the leaderboard and writes localized stat labels.
 * ExitConfirmation loads the title scene.
 */
using UnityEngine;

public class GameOverController : MonoBehaviour 
{
	const string kGooglePlayerLeaderBoardID = "LEADERBOARD_ID_PLACEHOLDER";

	[SerializeField]
	UILabel mKillsLabel;

	[SerializeField]
	UILabel mHighestComboLabel;

	[SerializeField]
	UILabel mNumCombosLabel;

	[SerializeField]
	UILabel mHighestChainLabel;

	[SerializeField]
	UILabel mFinalScoreLabel;

	[SerializeField]
	UILabel mDifficultyLabel;

	[SerializeField]
	UILabel mHighScoreLabel;

	void OnEnable()
	{
		Score endScore = InGameController.GetInstance().score;
		// Only the returned flag decides whether the high-score label is shown.
		bool bIsNewHighScore = ProfileManager.GetInstance().profile.AddHighScore(endScore);

		if (bIsNewHighScore)
		{
			mHighScoreLabel.gameObject.SetActive(true);
		}
		else
		{
			mHighScoreLabel.gameObject.SetActive(false);
		}

		PlayGameServices.submitScore("SUBMIT_LEADERBOARD_ID_PLACEHOLDER", endScore.points);

		LocalizationManager localizationManager = LocalizationManager.GetInstance();
		mKillsLabel.text = localizationManager.GetStringForKey("LOC_TOTALKILLS") + " " + endScore.kills;
		mHighestComboLabel.text = localizationManager.GetStringForKey("LOC_HIGHESTCOMBO") + " " + endScore.highestCombo;
		mNumCombosLabel.text = localizationManager.GetStringForKey("LOC_COMBOS") + " " + endScore.combos;
		mHighestChainLabel.text = localizationManager.GetStringForKey("LOC_HIGHESTCHAIN") + " " + endScore.highestChain;
		// Adding an empty string turns the point total into text.
		mFinalScoreLabel.text = endScore.points + "";

		// Only difficulties 0 and 2 get their own label and multiplier. Any other value, 1
		// included, shows medium x1.0.
		string difficultyString = localizationManager.GetStringForKey("LOC_MEDIUM") + " x1.0";
		switch (endScore.difficulty)
		{
		case 0:
			difficultyString = localizationManager.GetStringForKey("LOC_EASY") + " x0.75";
			break;
		case 2:
			difficultyString = localizationManager.GetStringForKey("LOC_HARD") + " x1.25";
			break;
		}
		mDifficultyLabel.text = difficultyString;

	}

	public void ExitConfirmation()
	{
		Application.LoadLevel("TitleScreen");
	}

}
