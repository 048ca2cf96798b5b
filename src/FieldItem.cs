/*
 * A pickup that appears at the right edge at a random height and drifts left. When slashed it
 * grants 1 to 3 health or an attack item, picked at random in Start. It uses the same Slash and
 * FinishedSlash pair as Enemy. Slash marks it as taken and registers it with InGameController.
 * FinishedSlash grants the reward, shows a popup in the UI and cuts the sprite along each stored
 * hit. Its light dims as the day modifier rises.
 */
using UnityEngine;
using System.Collections.Generic;

public class FieldItem : MonoBehaviour 
{
	string mFieldItemType = "Heart";
	List<SpriteSlicer2DSliceInfo> m_SlicedSpriteInfo = new List<SpriteSlicer2DSliceInfo>();
	
	[SerializeField]
	GameObject mShowItemEffect;

	[SerializeField]
	GameObject mShowLifeEffect;
		
	/// <summary>
	/// Once set, Update stops moving the item so it is cut where it was hit.
	/// </summary>
	bool mbSlashed;

	public List<Vector3> mSlashedPositions = new List<Vector3>();

	[SerializeField] Light mLight;


	void Start()
	{
		// Heart appears twice, so it is picked with probability 2/8 and each attack type with 1/8.
		List<string> possibleTypes = new List<string>();

		possibleTypes.Add("LargeLine");
		possibleTypes.Add("ZigZag");
		possibleTypes.Add("StarSlash");
		possibleTypes.Add("BoxSlash");
		possibleTypes.Add("UpperSlash");
		possibleTypes.Add("TetraSlash");
		possibleTypes.Add("Heart");
		possibleTypes.Add("Heart");



		// Starts at world x = 4, with y anywhere from -4 up to but not including 4.
		transform.position = new Vector3(4f, Random.Range(-4f, 4f), 0f);
		
		AudioController.Play ("Coin");
		mFieldItemType = possibleTypes[Random.Range(0, possibleTypes.Count)];
	}

	void Update()
	{
		mLight.intensity = 1f - InGameController.GetInstance().gameTimeController.mTimeModifier;
		if (mbSlashed)
		{
			return;
		}

		Vector3 thePosition = transform.position;
		// Moves 0.025 units left each frame.
		thePosition.x -= 0.025f;
		transform.position = thePosition;

		
		// An item that passes x = -4.5 is removed without any effect on the player.
		if (transform.position.x < -4.5f)
		{
			Destroy(gameObject);
		}
		
	}

	/// <summary>
	/// One hit is enough to mark the item as taken. Further hits before FinishedSlash still add cut
	/// lines.
	/// </summary>
	public void Slash(Vector3 inFromSlashPosition)
	{
		mSlashedPositions.Add(inFromSlashPosition);

		GetComponent<Rigidbody2D>().isKinematic = false;
		mbSlashed = true;

		GetComponent<Rigidbody2D>().isKinematic = false;
		InGameController.GetInstance().AddSlashedEnemy(gameObject);
	}
	
	public void FinishedSlash()
	{

		GameObject displayItem = null;

		if (mFieldItemType.Equals("Heart"))
		{
			// Integer Random.Range excludes its maximum, so this grants 1, 2 or 3 health. The
			// popup shows the matching icon and turns on that many of its three flame children.
			int randomHealth = Random.Range(1, 4);
			InGameController.GetInstance().AddHealth(randomHealth);
			
			displayItem = Instantiate (mShowLifeEffect) as GameObject;
			displayItem.transform.Find("ItemIcon").GetComponent<UISprite>().spriteName = "life_item_0" + randomHealth.ToString ();

			for (int numHearts = 1; numHearts < 4; numHearts++)
			{
				GameObject theHeart = displayItem.transform.Find("LifeFlame" + numHearts.ToString ()).gameObject;
				theHeart.SetActive(numHearts <= randomHealth);
			}
			
		}
		else 
		{
			// Any other type name becomes an attack item through Hero.GetAttackTypeForName and is
			// also used as the popup icon's sprite name.
			InGameController.GetInstance().AddItem(Hero.GetAttackTypeForName(mFieldItemType));
			displayItem = Instantiate (mShowItemEffect) as GameObject;
			
			displayItem.transform.Find("ItemIcon").GetComponent<UISprite>().spriteName = mFieldItemType;
		}
		
		ProfileManager.GetInstance().profile.numItemsPicked++;

		// The popup is placed under the UI Root at the world position times 65, which carries the
		// hit point over to UI units. It is destroyed after one second.
		displayItem.transform.parent = GameObject.Find("UI Root").transform;
		displayItem.transform.localPosition = new Vector3(65f*transform.position.x, 65f*transform.position.y, 0f);
		displayItem.transform.localScale = new Vector3(1f, 1f, 1f);
		
		Destroy (displayItem, 1f);
		// Cuts the same way as Enemy.FinishedSlash. Each stored hit cuts through the item's
		// center, pieces are pushed apart with small opposite forces, and they are destroyed after
		// 0.5 s.
		for (int i = 0; i < mSlashedPositions.Count; i++)
		{
			
			Vector3 slashPosition = mSlashedPositions[i];
			
			Vector3 flyPosition = transform.position;
			flyPosition.x = flyPosition.x + (flyPosition.x - slashPosition.x);
			flyPosition.y = flyPosition.y + (flyPosition.y - slashPosition.y);
			
			Vector2 randomFlyVector = slashPosition - flyPosition;
			randomFlyVector.Normalize();
			
			if (m_SlicedSpriteInfo.Count > 0)
			{
				for (int counter = 0; counter < m_SlicedSpriteInfo.Count; counter++)
				{
					for (int childCounter = 0; childCounter < m_SlicedSpriteInfo[counter].ChildObjects.Count; childCounter++)
					{
						SpriteSlicer2D.SliceSprite(slashPosition, flyPosition, m_SlicedSpriteInfo[counter].ChildObjects[childCounter].gameObject, true, ref m_SlicedSpriteInfo);
					}
				}
			}
			else 
			{
				SpriteSlicer2D.SliceSprite(slashPosition, flyPosition, gameObject, true, ref m_SlicedSpriteInfo);
			}
			
			
			// make sure that all affected sliced sprites have a rigid body and the knife force vector applied
			if (m_SlicedSpriteInfo.Count > 0)
			{
				
				for (int counter = 0; counter < m_SlicedSpriteInfo.Count; counter++)
				{
					
					for (int childCounter = 0; childCounter < m_SlicedSpriteInfo[counter].ChildObjects.Count; childCounter++)
					{
						
						if (m_SlicedSpriteInfo[counter].ChildObjects[childCounter] == null || m_SlicedSpriteInfo[counter].ChildObjects[childCounter].GetComponent<Rigidbody2D>() == null)
						{
							continue;
						}
						
						if (childCounter % 2 == 0)
						{
							m_SlicedSpriteInfo[counter].ChildObjects[childCounter].GetComponent<Rigidbody2D>().AddForce(randomFlyVector * 0.01f);
						}
						else
						{
							m_SlicedSpriteInfo[counter].ChildObjects[childCounter].GetComponent<Rigidbody2D>().AddForce(randomFlyVector * -1f * 0.01f);
						}
						
						Destroy(m_SlicedSpriteInfo[counter].ChildObjects[childCounter], 0.5f);
					}
				}
			}
			
			// Removal is scheduled inside the loop, so it depends on there being at least one
			// stored hit.
			Destroy(gameObject, 0.5f);
		}
		
		AudioController.Play ("enemy kill split");
		mSlashedPositions.Clear();
	}
}
