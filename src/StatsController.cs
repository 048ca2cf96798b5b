/*
 * Runs the stats panel. On enable it copies the profile's lifetime stats into labels and plays the
 * opening tweens, and OnClose plays the closing ones. Each animated object carries two tweens
 * whose order on the object matters: index 0 opens and index 1 closes. CloseStats deactivates the
 * panel, so the next activation refills the labels and replays the opening.
 */
using UnityEngine;

public class StatsController : MonoBehaviour {

	[SerializeField]
	private UILabel		mKillsText;
	[SerializeField]
	private UILabel		mItemsPickedUpText;
	[SerializeField]
	private UILabel		mHighestComboText;
	[SerializeField]
	private UILabel		mNumPlaysText;
	[SerializeField]
	private UILabel		mHighestDaysSurvivedText;
	[SerializeField]
	private UILabel		mHighestChainText;
	[SerializeField]
	private GameObject	mBackground;
	[SerializeField]
	private GameObject	mMovementFrame;

	void OnEnable()
	{
		Profile lProfile = ProfileManager.GetInstance().profile;
		mKillsText.text = lProfile.numTotalKills.ToString();
		mItemsPickedUpText.text = lProfile.numItemsPicked.ToString();
		mHighestComboText.text = lProfile.highestCombo.ToString();
		mNumPlaysText.text = lProfile.numPlays.ToString();
		mHighestDaysSurvivedText.text = lProfile.highestDaysSurvived.ToString();
		mHighestChainText.text = lProfile.highestChain.ToString();
		
		// The background is optional, but the movement frame must be assigned.
		if (mBackground != null)
		{
			// The opposite tween is disabled first so the two never run together, and
			// ResetToBeginning makes each opening start from its first frame.
			mBackground.GetComponents<TweenAlpha>()[1].enabled = false;
			mBackground.GetComponents<TweenAlpha>()[0].enabled = true;
			mBackground.GetComponents<TweenAlpha>()[0].ResetToBeginning();
			mBackground.GetComponents<TweenAlpha>()[0].PlayForward();
		}

		mMovementFrame.GetComponents<TweenPosition>()[1].enabled = false;
		mMovementFrame.GetComponents<TweenPosition>()[0].enabled = true;
		mMovementFrame.GetComponents<TweenPosition>()[0].ResetToBeginning();
		mMovementFrame.GetComponents<TweenPosition>()[0].PlayForward();
	}
	
	public void OnClose()
	{
		AudioController.Play("ui back");

		if (mBackground != null)
		{
			mBackground.GetComponents<TweenAlpha>()[0].enabled = false;
			mBackground.GetComponents<TweenAlpha>()[1].enabled = true;
			mBackground.GetComponents<TweenAlpha>()[1].ResetToBeginning();
			mBackground.GetComponents<TweenAlpha>()[1].PlayForward();
		}

		mMovementFrame.GetComponents<TweenPosition>()[0].enabled = false;
		mMovementFrame.GetComponents<TweenPosition>()[1].enabled = true;
		mMovementFrame.GetComponents<TweenPosition>()[1].ResetToBeginning();
		mMovementFrame.GetComponents<TweenPosition>()[1].PlayForward();
	}
	
	public void CloseStats()
	{
		this.gameObject.SetActive(false);
	}
	
}
