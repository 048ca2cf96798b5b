/*
 * Fills the detail view for a chosen collection item: its animator controller and the localized
 * name and description, keyed by the item's ID.
 */
using UnityEngine;

public class CollectionDetailController : MonoBehaviour {
	
	[SerializeField]
	private UILabel mName;
	[SerializeField]
	private UILabel mDescription;
	[SerializeField]
	private Animator mAnimator;
	
	private string mSelectedID = string.Empty;
	
	public void SelectItem(CollectionItem inCollectionItem)
	{
		mSelectedID = inCollectionItem.mCollectionID;

		// WAN and NYAN use their controllers with a fixed suffix; any other ID is loaded as a
		// resource named exactly after the ID.
		if (mSelectedID.Equals("WAN"))
		{
			mAnimator.runtimeAnimatorController = Resources.Load("WAN_COS_NORM") as RuntimeAnimatorController;
		}
		else if (mSelectedID.Equals("NYAN"))
		{
			mAnimator.runtimeAnimatorController = Resources.Load("NYAN_COS_NORM") as RuntimeAnimatorController;
		}
		else
		{
			mAnimator.runtimeAnimatorController = Resources.Load(mSelectedID) as RuntimeAnimatorController;
		}
		
		// Keys are the ID plus a suffix, for example "NYAN_NAME" and "NYAN_DESC".
		mName.text = LocalizationManager.GetInstance().GetStringForKey(mSelectedID+"_NAME");
		mDescription.text = LocalizationManager.GetInstance().GetStringForKey(mSelectedID+"_DESC");
	}
	
	public void CloseDetails()
	{
		gameObject.SetActive(false);
	}
}
