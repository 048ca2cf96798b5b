/*
 * Drives a two-page setup screen, with a difficulty page and then a costume page, slid between by
 * tweens on mMovementObject. The flag mbShowingCostume records which page is up and decides what
 * Next, Back and the tutorial button do. Next on the costume page loads MainGame, and Back on the
 * difficulty page returns to TitleScreen. Difficulty is kept in PlayerPrefs as a button index.
 * Costumes come from the profile, which the costume detail panel edits before UpdateCostumes
 * redraws the previews and their localized text.
 */
using UnityEngine;

public class ConfigurationController : MonoBehaviour {
	
	/// <summary>
	/// The array index of each button is the difficulty value stored under the PlayerPrefs key
	/// "Difficulty"; with no saved key, index 1 is used, so at least two buttons are required.
	/// </summary>
	[SerializeField] private GameObject[] mDifficultyButtons;
	/// <summary>
	/// Only the x of its local position changes, copied from the selected button.
	/// </summary>
	[SerializeField] private GameObject mSelectionSprite;
	[SerializeField] private UILabel mTopLabel;
	[SerializeField] private UILabel mNextLabel;
	[SerializeField] private GameObject mDifficultyGroup;
	[SerializeField] private GameObject mCostumeGroup;
	
	[SerializeField] private GameObject mCostumeDetailGroup;
	[SerializeField] private GameObject mCostumeDetailScroll;
	
	[SerializeField] private UI2DSprite mWanCostumeShow;
	[SerializeField] private UI2DSprite mNyanCostumeShow;
	[SerializeField] private GameObject mSpriteHolder; // The sprite used for getting costume sprites.

	// Tutorials!
	[SerializeField] private GameObject mCostumeTutorial;
	[SerializeField] private GameObject mDifficultyTutorial;

	// Description labels.
	[SerializeField] private UILabel mWanCostumeName;
	[SerializeField] private UILabel mNyanCostumeName;
	[SerializeField] private UILabel mWanCostumeDescription;
	[SerializeField] private UILabel mNyanCostumeDescription;
	[SerializeField] private UILabel mWanCostumeEffect;
	[SerializeField] private UILabel mNyanCostumeEffect;

	[SerializeField] private GameObject mMovementObject;

	// Player stats screen.
	[SerializeField] private GameObject mStatsScreen;

	/// <summary>
	/// False on the difficulty page and true on the costume page; only PressedNext and PressedBack
	/// change it.
	/// </summary>
	private bool mbShowingCostume;
	private bool mbInitializing;

	// Use this for initialization
	void Start () 
	{
		// When no object named AudioController exists, one is made from the Resources prefab and
		// renamed so that this Find matches it on later visits; its volume is then loaded from
		// PlayerPrefs.
		if (GameObject.Find ("AudioController") == null)
		{
			// Need to instantiate audio manager...
			GameObject manager = Instantiate(Resources.Load("AudioController")) as GameObject;
			manager.name = "AudioController";
			AudioManager.GetInstance().SetVolumeFromPlayerPrefs();
		}

		AudioController.PlayMusic ("ConfigurationScreen");

		// ShowDifficulty resets the Next label to LOC_NEXT and highlights the saved difficulty.
		ShowDifficulty (false);
		mCostumeGroup.GetComponents<TweenPosition>()[0].ResetToBeginning(); // Move the costume group off screen.

		// Show the difficulty tutorial if we haven't seen it.
		if ((ProfileManager.GetInstance ().profile.tutorialFlags & TutorialFlags.DifficultyTutorial) == 0)
		{
			// The bit is set on the profile as soon as the tutorial opens, so later checks of
			// these flags skip it.
			ProfileManager.GetInstance ().profile.tutorialFlags |= TutorialFlags.DifficultyTutorial;
			mDifficultyTutorial.SetActive(true);
		}

        UpdateCostumes();
    }

    public void ShowWorldMap()
    {
        // An additive load keeps this screen's objects in place alongside the WorldMap scene.
        Application.LoadLevelAdditive("WorldMap");
        PlayerPrefs.SetInt("worldMapSet", 0);
    }

	public void ShowStatsScreen()
	{
		mStatsScreen.SetActive (true);
	}
	public void CloseStatsScreen()
	{
		mStatsScreen.SetActive (false);
	}
	
	// Update the costume sprites and descriptions.
	private void UpdateCostumes()
	{
		// Show the costume sprites.
		mWanCostumeShow.sprite2D = GetSpriteForCostume (true); // Get sprite.
		mNyanCostumeShow.sprite2D = GetSpriteForCostume (false); // Get sprite.

		LocalizationManager lManager = LocalizationManager.GetInstance ();

		// Show descriptions.
		string wanName = ProfileManager.GetInstance ().profile.wanCostume;
		string nyanName = ProfileManager.GetInstance ().profile.nyanCostume;
		// Keys are the costume id plus a suffix: an id C gives C_NAME, C_DESC and C_EFFECT.
		mWanCostumeName.text = lManager.GetStringForKey (wanName + "_NAME");
		mNyanCostumeName.text = lManager.GetStringForKey (nyanName + "_NAME");
		mWanCostumeDescription.text = lManager.GetStringForKey (wanName + "_DESC");
		mNyanCostumeDescription.text = lManager.GetStringForKey (nyanName + "_DESC");
		mWanCostumeEffect.text = lManager.GetStringForKey (wanName + "_EFFECT");
		mNyanCostumeEffect.text = lManager.GetStringForKey (nyanName + "_EFFECT");
	}

	public void ShowTutorial()
	{
		// Opens the tutorial for whichever page is currently showing.
		if (mbShowingCostume)
		{
			mCostumeTutorial.SetActive(true);
		}
		else
		{
			mDifficultyTutorial.SetActive(true);
		}
		return;
	}
	public void HideCostumeTutorial()
	{
		mCostumeTutorial.SetActive(false);
	}
	public void HideDifficultyTutorial()
	{
		mDifficultyTutorial.SetActive(false);
	}

	/// <summary>
	/// Loads the animator controller named "WAN_" or "NYAN_" plus the profile's costume id into the
	/// shared mSpriteHolder, freezes it on "Wait", and returns the sprite its renderer then shows;
	/// each call overwrites the holder's state.
	/// </summary>
	private Sprite GetSpriteForCostume(bool inbWan)
	{
		string prefix = string.Empty;
		if (inbWan)
		{
			prefix = "WAN_" + ProfileManager.GetInstance ().profile.wanCostume;
		}
		else
		{
			prefix = "NYAN_" + ProfileManager.GetInstance ().profile.nyanCostume;
		}
		
		mSpriteHolder.GetComponent<Animator> ().runtimeAnimatorController = Resources.Load (prefix) as RuntimeAnimatorController;
		mSpriteHolder.GetComponent<Animator> ().speed = 0.0f;
		mSpriteHolder.GetComponent<Animator> ().Play ("Wait");
		// A zero-time Update evaluates the newly played state now, so the SpriteRenderer shows the
		// new costume before its sprite is read instead of the previous one.
		mSpriteHolder.GetComponent<Animator> ().Update (0.0f);
		return mSpriteHolder.GetComponent<SpriteRenderer> ().sprite;
	}

	// Show the difficulty screen.
	private void ShowDifficulty(bool inbAnimated = true)
	{
		// Reset the 'next' button.
		mNextLabel.text = LocalizationManager.GetInstance ().GetStringForKey ("LOC_NEXT");

		// Select the current difficulty.
		int nDifficulty = 1;
		// The saved value is used unchecked as an index into mDifficultyButtons.
		if (PlayerPrefs.HasKey ("Difficulty")) {
			nDifficulty = PlayerPrefs.GetInt("Difficulty");
		}
		// SelectDifficulty also writes the index back to PlayerPrefs.
		SelectDifficulty (mDifficultyButtons [nDifficulty]);
	}

	// On costume change button press.
	public void ShowCostumeDetail(GameObject inChangeButton)
	{
		mCostumeGroup.SetActive(false);
		mCostumeDetailGroup.SetActive(true);
		// Any button whose name lacks "Wan" opens the Nyan side.
		bool bWan = inChangeButton.name.Contains("Wan");
		mCostumeDetailGroup.GetComponent<CostumeDetailController>().InitializeCostumeDetail(bWan);
		// Resetting before PlayForward replays the slide-in from its start on every open.
		mCostumeDetailScroll.GetComponent<TweenPosition>().ResetToBeginning();
		mCostumeDetailScroll.GetComponent<TweenPosition>().PlayForward();
	}
	public void HideCostumeDetail()
	{
		mCostumeDetailGroup.SetActive(false);
		mCostumeGroup.SetActive(true);
		// The detail panel may have changed a profile costume, so the previews and labels are
		// rebuilt.
		UpdateCostumes();
	}

	public void PressedNext()
	{
		AudioController.Play ("ui OK");
		if (!mbShowingCostume)
		{
			mbShowingCostume = true;
			// This depends on component order: index 0 is the forward slide and index 1 the back
			// slide; the other one is disabled so the two do not both drive the position.
			mMovementObject.GetComponents<TweenPosition>()[1].enabled = false; // Disable back tween
			mMovementObject.GetComponents<TweenPosition>()[0].ResetToBeginning(); // Reset to the right
			mMovementObject.GetComponents<TweenPosition>()[0].PlayForward();

			mNextLabel.text = LocalizationManager.GetInstance().GetStringForKey ("LOC_START");

			// Show the costume tutorial if we haven't seen it.
			if ((ProfileManager.GetInstance ().profile.tutorialFlags & TutorialFlags.CostumeTutorial) == 0)
			{
				ProfileManager.GetInstance ().profile.tutorialFlags |= TutorialFlags.CostumeTutorial;
				mCostumeTutorial.SetActive(true);
			}
		}
		else
		{
			string wanPrefix = "WAN_" + ProfileManager.GetInstance ().profile.wanCostume;
			string nyanPrefix = "NYAN_" + ProfileManager.GetInstance ().profile.nyanCostume;
			// Both chosen controllers are requested from AnimationCacheManager before MainGame
			// loads; the returned values are not used here.
			AnimationCacheManager.GetInstance().GetAnimationController(wanPrefix);
			AnimationCacheManager.GetInstance().GetAnimationController(nyanPrefix);

			Application.LoadLevel("MainGame"); // Load main game.
		}
	}

	public void PressedBack()
	{
		AudioController.Play ("ui back");
		if (mbShowingCostume)
		{
			mbShowingCostume = false;
			// This re-selects the saved difficulty; 214 then sets the label to LOC_NEXT.
			ShowDifficulty(true);

			mMovementObject.GetComponents<TweenPosition>()[0].enabled = false; // Disable forward tween
			mMovementObject.GetComponents<TweenPosition>()[1].ResetToBeginning(); // Reset to the left
			mMovementObject.GetComponents<TweenPosition>()[1].PlayForward();

			mNextLabel.text = LocalizationManager.GetInstance().GetStringForKey ("LOC_NEXT");
		}
		else
		{
			AudioController.StopMusic ();
			Application.LoadLevel("TitleScreen");
		}
	}

	/// <summary>
	/// Every button turns gray except a match, which turns white, draws the selector and saves its
	/// index; selecting the third button saves 2, and a button not in the array saves nothing.
	/// </summary>
	public void SelectDifficulty(GameObject inButton)
	{
		for (int i = 0; i < mDifficultyButtons.Length; i++)
		{
			if (mDifficultyButtons[i] == inButton)
			{
				mDifficultyButtons[i].GetComponent<UISprite>().color = Color.white;
				Vector3 pos = mSelectionSprite.transform.localPosition;
				pos.x = mDifficultyButtons[i].transform.localPosition.x;
				mSelectionSprite.transform.localPosition = pos;

				PlayerPrefs.SetInt ("Difficulty", i); // Set the difficulty.
				PlayerPrefs.Save ();
			}
			else
			{
				mDifficultyButtons[i].GetComponent<UISprite>().color = Color.gray;
			}
		}
	}
}
