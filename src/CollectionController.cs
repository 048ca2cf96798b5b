/*
 * Runs the collection panel. On the first enable it fills the grid with WAN, NYAN and one item per
 * enemy archetype. On later enables it replays or cancels each item's opening animation. Items
 * open in a staggered cascade, unseen enemies stay closed and unselectable, and two position
 * tweens on mMovementObject slide the panel in and out.
 */
using UnityEngine;

public class CollectionController : MonoBehaviour {
	
	[SerializeField]
	private GameObject mCollectionGrid;
	[SerializeField]
	private GameObject mCollectionItemPrefab;
	[SerializeField]
	private GameObject mCollectionObjectDetail;
	
	[SerializeField]
	private GameObject mMovementObject;
	
	[SerializeField]
	private float mOpenDelayOffset = 0.1f;
	
	void OnEnable()
	{
		Profile profile = ProfileManager.GetInstance().profile;
		
		// A non-empty grid means the items already exist, so only their state is refreshed.
		if (mCollectionGrid.transform.childCount > 0)
		{
		
			for (int i = 0; i < mCollectionGrid.transform.childCount; ++i)
			{
				// Any ID containing WAN or NYAN always opens; other IDs open only if the profile
				// has seen that enemy. Child i waits i × mOpenDelayOffset.
				if (profile.seenEnemies.Contains(mCollectionGrid.transform.GetChild(i).GetComponent<CollectionItem>().mCollectionID)
					|| mCollectionGrid.transform.GetChild(i).GetComponent<CollectionItem>().mCollectionID.Contains("WAN")
					|| mCollectionGrid.transform.GetChild(i).GetComponent<CollectionItem>().mCollectionID.Contains("NYAN"))
				{
					mCollectionGrid.transform.GetChild(i).GetComponent<CollectionItem>().PlayAnimations(i * mOpenDelayOffset);
				} 
				else
				{
					mCollectionGrid.transform.GetChild(i).GetComponent<CollectionItem>().CancelAnimations();
				}
			}
		}
		else
		{
			GameObject go = null;
			float scale = 1.0f;
			
			// Built only once; the grid children persist for later enables.
			go = Instantiate(mCollectionItemPrefab) as GameObject;
			go.SetActive(true);
			go.GetComponent<CollectionItem>().mCollectionID = "WAN";
			go.GetComponent<UISprite>().spriteName = "WAN";
			go.transform.parent = mCollectionGrid.transform;
			go.transform.localScale = new Vector3(scale, scale, 1);
			go.collider.enabled = true;
			go.GetComponent<CollectionItem>().PlayAnimations(0.0f);
			
			
			go = Instantiate(mCollectionItemPrefab) as GameObject;
			go.SetActive(true);
			go.GetComponent<CollectionItem>().mCollectionID = "NYAN";
			go.GetComponent<UISprite>().spriteName = "NYAN";
			go.transform.parent = mCollectionGrid.transform;
			go.transform.localScale = new Vector3(scale, scale, 1);
			go.collider.enabled = true;
			go.GetComponent<CollectionItem>().PlayAnimations(mOpenDelayOffset * 1);
			
			
			EnemyManager enemyManager = EnemyManager.GetInstance();
			for (int i = 0; i < enemyManager.NumEnemyArchetypes(); ++i)
			{
				EnemyArchetype enemyArchetype = enemyManager.GetEnemyArchetypeForIndex(i);
				go = Instantiate(mCollectionItemPrefab) as GameObject;
				go.GetComponent<UISprite>().spriteName = enemyArchetype.uid;
				go.SetActive(true);
				go.GetComponent<CollectionItem>().mCollectionID = enemyArchetype.uid;
				go.transform.parent = mCollectionGrid.transform;
				go.transform.localScale = new Vector3(scale, scale, 1);
				
				if (!profile.seenEnemies.Contains(enemyArchetype.uid))
				{
					go.GetComponent<CollectionItem>().CancelAnimations();
				}
				else
				{
					go.collider.enabled = true;
					// Example: with an offset of 0.1, enemy index 2 opens after 0.3 s. Enemy 0
					// shares NYAN's 0.1 s delay.
					go.GetComponent<CollectionItem>().PlayAnimations((i+1) * mOpenDelayOffset);
				}
			}
			
			// Lays out the new children in grid order.
			mCollectionGrid.GetComponent<UIGrid>().Reposition();
		}
		
		// Tween 0 slides the panel in and tween 1 slides it out, in the order returned by
		// GetComponents. The other tween is disabled so the two do not fight.
		mMovementObject.GetComponents<TweenPosition>()[1].enabled = false;
		mMovementObject.GetComponents<TweenPosition>()[0].ResetToBeginning();
		mMovementObject.GetComponents<TweenPosition>()[0].PlayForward();
	}
	
	
	public void OnSelectItem(CollectionItem inSelectedItem)
	{
		mCollectionObjectDetail.SetActive(true);
		mCollectionObjectDetail.GetComponent<CollectionDetailController>().SelectItem(inSelectedItem);
	}
	
	public void Close()
	{
		AudioController.Play("ui back");
		mMovementObject.GetComponents<TweenPosition>()[0].enabled = false;
		mMovementObject.GetComponents<TweenPosition>()[1].ResetToBeginning();
		mMovementObject.GetComponents<TweenPosition>()[1].PlayForward();
	}
	
	/// <summary>
	/// Hides the whole panel; the next enable runs OnEnable again.
	/// </summary>
	public void FinishClose()
	{
		gameObject.SetActive(false);
	}
}
