using UnityEngine;

public class CostumeDetailController : MonoBehaviour {

	[SerializeField] private UI2DSprite mCostumePreview;
	[SerializeField] private Sprite mWanSprite;
	[SerializeField] private Sprite mNyanSprite;

	[SerializeField] private GameObject mCostumeItemPrefab;
	[SerializeField] private GameObject mSelector; // The selection sprite for costumes.
	[SerializeField] private UIGrid mCostumeGrid; // The reference to the costume grid.

	// References to the deceptively complicated pieces of this eggcup.
	[SerializeField] private Sprite[] mWanSprites;
	[SerializeField] private Sprite[] mNyanSprites;
	[SerializeField] private GameObject mSpriteHolder; // The sprite used for getting costume sprites.
	[SerializeField] private UILabel mCostumeName;
	[SerializeField] private UILabel mCostumeDescription;
	[SerializeField] private UILabel mCostumeEffect;
	[SerializeField] private UISprite mOKSprite;

	private bool mbIsWan; // Are we a Wan or a Nyan?
	private GameObject mLastSelectedItem;

	// Initialize the costume detail screen; costumes amassed.
	public void InitializeCostumeDetail(bool inbIsWan)
	{
		// Move the selector out of view.
		mSelector.transform.parent = this.transform.parent;

		// Destroy all descendants.
		for (int i = mCostumeGrid.transform.childCount - 1; i >= 0; i--)
		{
			DestroyImmediate(mCostumeGrid.transform.GetChild(i).gameObject);
		}

		// Set the big guy.
		mbIsWan = inbIsWan;
		if (mbIsWan)
		{
			mCostumePreview.sprite2D = mWanSprite;
		}
		else
		{
			mCostumePreview.sprite2D = mNyanSprite;
		}

		// Add the list of costumes.
		ProfileManager manager = ProfileManager.GetInstance ();
		for (int i = 0; i < manager.costumes.Count; i++)
		{
			GameObject sprite = Instantiate (mCostumeItemPrefab) as GameObject;
			sprite.GetComponent<CostumeItem>().mCostumeID = manager.costumes[i].UID; // Just use uids.
			sprite.SetActive (true);
			sprite.transform.parent = mCostumeGrid.transform;
			sprite.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

			// Load the sprite by getting a Wan anim controller with a Wan sprite. Ugh.
			sprite.transform.GetChild(0).GetComponent<UI2DSprite>().sprite2D = GetSpriteForCostume(manager.costumes[i].UID);

			// If we haven't unlocked it yet, gray it.
			if (!manager.profile.unlockedCostumes.Contains(sprite.GetComponent<CostumeItem>().mCostumeID))
			{
				sprite.GetComponent<UISprite>().color = Color.gray;
				sprite.transform.GetChild(0).GetComponent<UI2DSprite>().color = Color.black;
			}
			// If we have unlocked it, unlock it.
			else if (mbIsWan)
			{
				if (manager.profile.wanCostume.Equals(manager.costumes[i].UID))
				{
					SelectCostume(sprite.GetComponent<CostumeItem>()); // Make the selected costume actually look selected.
				}
				else
				{
					sprite.GetComponent<UISprite>().color = Color.white;
					sprite.transform.GetChild(0).GetComponent<UI2DSprite>().color = Color.gray;
				}
			}
			else
			{
				if (manager.profile.nyanCostume.Equals(manager.costumes[i].UID))
				{
					SelectCostume(sprite.GetComponent<CostumeItem>());
				}
				else
				{
					sprite.GetComponent<UISprite>().color = Color.white;
					sprite.transform.GetChild(0).GetComponent<UI2DSprite>().color = Color.gray;
				}
			}
		}

		// Reposition items in the grid.
		mCostumeGrid.Reposition ();

		if (mbIsWan)
		{
			mOKSprite.spriteName = "cos_tansu_wan";
		}
		else
		{
			mOKSprite.spriteName = "cos_tansu_nyan";
		}
	}

	// Get a single costume sprite.
	private Sprite GetSpriteForCostume(string inName)
	{
		string prefix = string.Empty;
		if (mbIsWan)
		{
			prefix = "WAN_" + inName;
		}
		else
		{
			prefix = "NYAN_" + inName;
		}
		mSpriteHolder.GetComponent<Animator> ().runtimeAnimatorController = Resources.Load (prefix) as RuntimeAnimatorController;
		mSpriteHolder.GetComponent<Animator> ().speed = 0.0f;
		mSpriteHolder.GetComponent<Animator> ().Play ("Wait");
		mSpriteHolder.GetComponent<Animator> ().Update (0.0f);
		return mSpriteHolder.GetComponent<SpriteRenderer> ().sprite;
	}

	// Select!
	public void SelectCostume(CostumeItem inCostumeItem)
	{
		ProfileManager manager = ProfileManager.GetInstance ();
		LocalizationManager language = LocalizationManager.GetInstance ();

		if (!manager.profile.unlockedCostumes.Contains(inCostumeItem.mCostumeID))
		{
			// If it isn't unlocked, show the unlock requirement.
			mCostumeName.text = language.GetStringForKey ("LOC_LOCKED");
			mCostumeDescription.text = language.GetStringForKey (inCostumeItem.mCostumeID + "_REQ");
			mCostumeEffect.text = "?????";

			// The selector may still be parked outside the grid.
			if (mSelector.transform.parent.GetComponent<CostumeItem>() != null)
			{
				mSelector.transform.parent.GetComponent<UISprite>().spriteName = "cos_box_A";

				// Re-gray the last unlocked item.
				if (manager.profile.unlockedCostumes.Contains(mSelector.transform.parent.GetComponent<CostumeItem>().mCostumeID))
				{
					mSelector.transform.parent.GetComponent<UISprite>().color = Color.white;
					mSelector.transform.parent.GetChild(0).GetComponent<UI2DSprite>().color = Color.gray;
				}
				else
				{
					mSelector.transform.parent.GetComponent<UISprite>().color = Color.gray;
				}
			}
		}
		else
		{
			if (mbIsWan)
			{
				manager.profile.wanCostume = inCostumeItem.mCostumeID;
			}
			else
			{
				manager.profile.nyanCostume = inCostumeItem.mCostumeID;
			}
			manager.SaveProfile ();

			if (mSelector.transform.parent.GetComponent<UISprite>() != null &&
			    manager.profile.unlockedCostumes.Contains(mSelector.transform.parent.GetComponent<CostumeItem>().mCostumeID))
			{
				mSelector.transform.parent.GetComponent<UISprite>().spriteName = "cos_box_A";
				mSelector.transform.parent.GetComponent<UISprite>().color = Color.white;
				mSelector.transform.parent.GetChild(0).GetComponent<UI2DSprite>().color = Color.gray;
			}

			inCostumeItem.GetComponent<UISprite>().spriteName = "cos_box_B";
			inCostumeItem.GetComponent<UISprite>().color = Color.white;
			inCostumeItem.transform.GetChild(0).GetComponent<UI2DSprite>().color = Color.white;
			mCostumePreview.sprite2D = inCostumeItem.transform.GetChild(0).GetComponent<UI2DSprite>().sprite2D;
			mCostumeName.text = language.GetStringForKey (inCostumeItem.mCostumeID + "_NAME");
			mCostumeDescription.text = language.GetStringForKey (inCostumeItem.mCostumeID + "_DESC");
			mCostumeEffect.text = language.GetStringForKey (inCostumeItem.mCostumeID + "_EFFECT");
		}

		// Now put our selector here.
		mSelector.transform.parent = inCostumeItem.transform;
		mSelector.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		mSelector.transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);
	}
}
