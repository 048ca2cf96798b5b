/*
 * Runs one item slot in the in-game UI. Selecting it takes one from its stock and hands it to
 * InGameController, and selecting it again cancels and returns that one. UseItem finishes the use.
 * After each change UpdateCount redraws the icon, the count and the tint, and the slot reports
 * itself to InGameController once its stock reaches zero.
 */
using System.Timers;

using UnityEngine;

public class Item : MonoBehaviour
{
	[SerializeField]
	private UILabel		mCountLabel;
	[SerializeField]
	private GameObject	mWanTab;
	[SerializeField]
	private GameObject	mNyanTab;

	private AttackType	mAttackType;
	/// <summary>
	/// Stock is lowered when the item is selected, not when it is used, so a pending selection
	/// already counts as spent.
	/// </summary>
	private int			mCount = 1;
	
	public AttackType attackType {
		get { return mAttackType; }
		set { mAttackType = value; }
	}
	public int count {
		get { return mCount; }
		set { mCount = value; }
	}
	
	public void OnSelectItem()
	{
		// Tapping the slot that is already selected acts as a cancel: it clears the selected index
		// and puts the reserved item back into stock.
		if (InGameController.GetInstance().selectedItem == this)
		{
			InGameController.GetInstance().selectedItemIndex = -1;
			DeselectItem(inbCancel:true);
		}
		else
		{
			// An empty slot ignores the tap.
			if (mCount >= 1)
			{
				// Remove item
				--mCount;
				
				// Let GameController know we've selected the item
				InGameController.GetInstance().OnSelectItem(this);
				
				// Change color
				this.GetComponent<UISprite>().color = Color.gray;
				this.transform.Find("ItemBG").GetComponent<UISprite>().color = Color.gray;

				UpdateCount();
			}
		}
	}
	
	/// <summary>
	/// Shows the Wan marker for true and the Nyan marker for false; DeselectItem and UseItem hide
	/// both.
	/// </summary>
	public void ActivateCharacterIcon(bool inbIsWan)
	{
		if (inbIsWan)
		{
			mWanTab.SetActive(true);
		}
		else
		{
			mNyanTab.SetActive(true);
		}
	}
	
	public void DeselectItem(bool inbCancel = false)
	{
		if (inbCancel)
		{
			++mCount;
		}
		
		// Change color
		this.GetComponent<UISprite>().color = Color.white;
		this.transform.Find("ItemBG").GetComponent<UISprite>().color = Color.white;

		UpdateCount();
		
		mWanTab.SetActive(false);
		mNyanTab.SetActive(false);
	}
	
	public void UpdateCount()
	{
		// Update sprite
		string spriteName = Hero.GetNameForAttackType(mAttackType);
		this.GetComponent<UISprite>().spriteName = spriteName;
		
		// Update number of items
		mCountLabel.text = "x" + mCount.ToString();
		
		// Change to Red if we're full
		if (mCount == 5)
		{
			// The label turns red only at exactly 5, so x5 is red while x4 and x6 stay white.
			mCountLabel.color = Color.red;
		}
		else
		{
			mCountLabel.color = Color.white;
		}
	}
	
	public void UseItem()
	{
		// Change color
		this.GetComponent<UISprite>().color = Color.white;
		this.transform.Find("ItemBG").GetComponent<UISprite>().color = Color.white;

		UpdateCount();

		// If mCount jumps to 0 on us, remove us from the UI
		if (mCount <= 0)
		{
			// Nothing is subtracted here because OnSelectItem already lowered the count; a count
			// of 0 at this point makes the controller remove the slot.
			InGameController.GetInstance().ItemExpended(this);
		}
		
		mWanTab.SetActive(false);
		mNyanTab.SetActive(false);
	}
}
