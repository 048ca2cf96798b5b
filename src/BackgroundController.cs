/*
 * Scrolls a strip of background parts and recycles them endlessly. The leftmost part, once it is
 * behind the camera and out of view, gets a sprite for the current locale and moves past the
 * rightmost part. Props spawn on a random timer at the right and are destroyed far to the left.
 * When the locale changes during a recycle, a transition sprite is placed at the seam. The camera
 * can be moved along with the strip.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
	
public class BackgroundController : MonoBehaviour
{
	/// <summary>
	/// Units per second on each axis. The defaults give (2·-1, 2·0) = a 2 units/s scroll to the
	/// left.
	/// </summary>
	public Vector2 speed = new Vector2(2, 2);
	public Vector2 direction = new Vector2(-1, 0);
	public bool isLinkedToCamera;
	
	/// <summary>
	/// Sorted by world x in Awake and kept in left-to-right order by rotating the recycled part to
	/// the end.
	/// </summary>
	private List<Transform> mChildParts = new List<Transform>();
	public bool mbPaused = false;
	
	[SerializeField]
	private GameObject mRandomPropGroup;
	[SerializeField]
	private GameObject[] mRandomPropPrefab;
	
	[SerializeField]
	private Sprite[] mCityVariantObjects;
	[SerializeField]
	private Sprite[] mShrineVariantObjects;
	[SerializeField]
	private Sprite[] mOutlandVariantObjects;
	[SerializeField]
	private Sprite[] mBambooVariantObjects;
	[SerializeField]
	private GameObject mTransitionSprite;
	public Vector3 mPropScale = new Vector3(1, 1, 1);
	private Locale mLocale;
	
	private GameTimeController mGameTimeControllerCache;
	
	/// <summary>
	/// Looked up by object name on first use and cached after that.
	/// </summary>
	private GameTimeController gameTimeController
	{
		get 
		{ 
			if (mGameTimeControllerCache == null)
			{
				mGameTimeControllerCache = GameObject.Find("GameTimeController").GetComponent<GameTimeController>(); 
			}
			
			return mGameTimeControllerCache;
		}
	}
	
	private float mRandomPropGenerationTime;
	public float mMinGenerationTime = 3.0f;
	public float mMaxGenerationTime = 6.0f;
	
	/// <summary>
	/// Gives every part a random sprite from the locale's array, then places part 0 one width to
	/// the left of part 1 and part 2 one width to the right, using part 1's bounds.
	/// </summary>
	public void InitializeEnvironmentImmediate()
	{
		mLocale = gameTimeController.locale;
		for (int i = 0; i < mChildParts.Count; ++i)
		{
			Transform childPart = mChildParts[i];
			if (mLocale == Locale.City)
			{
				childPart.GetComponent<SpriteRenderer>().sprite = mCityVariantObjects[Random.Range(0, mCityVariantObjects.Length)];
			}
			else if (mLocale == Locale.Outland)
			{
				childPart.GetComponent<SpriteRenderer>().sprite = mOutlandVariantObjects[Random.Range(0, mOutlandVariantObjects.Length)];
			}
			else if (mLocale == Locale.Shrine)
			{
				childPart.GetComponent<SpriteRenderer>().sprite = mShrineVariantObjects[Random.Range(0, mShrineVariantObjects.Length)];
			}
			else if (mLocale == Locale.Bamboo)
			{
				childPart.GetComponent<SpriteRenderer>().sprite = mBambooVariantObjects[Random.Range(0, mBambooVariantObjects.Length)];
			}
		}
		
		if (mChildParts.Count > 0)
		{
			Vector3 size = mChildParts[1].renderer.bounds.max - mChildParts[1].renderer.bounds.min;
			
			Vector3 position = mChildParts[1].transform.position;
			position.x += size.x;			
			mChildParts[2].transform.position = position;	
			
			position = mChildParts[1].transform.position;
			position.x -= size.x;
			mChildParts[0].transform.position = position;
		}
	}
	
	// Use this for initialization
	void Awake ()
	{	
		// Randomly generate the random props group
		mRandomPropGenerationTime = Random.Range(3f, 6f);
	
		// Every child except the prop layer is a scrolling part.
		mChildParts = new List<Transform>();
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform childPart = transform.GetChild(i);
			
			if (childPart.name.Equals("RandomPropLayer"))
			{
				continue;
			}
			
			mChildParts.Add(childPart);
		}
		
		// Sorting puts the leftmost part first, which the recycle step in FixedUpdate relies on.
		mChildParts = mChildParts.OrderBy(t=>t.position.x).ToList();	

		// These two screens start in the Shrine locale, so a transition sprite appears only if the
		// locale reported later differs.
		if (Application.loadedLevelName.Equals("TitleScreen") ||
			Application.loadedLevelName.Equals("ConfigurationScreen"))
		{
			mLocale = Locale.Shrine;
		}
	}
	
	void FixedUpdate ()
	{	
		// While the title screen or the main game is paused, nothing moves, spawns or recycles.
		if (Application.loadedLevelName.Equals("TitleScreen") &&
			GameObject.Find("TitleScreenRoot").GetComponent<TitleScreenController>().mbPaused == true)
		{
			return;
		}
		if (Application.loadedLevelName.Equals("MainGame") && InGameController.GetInstance().paused == true)
			return;
		
		Vector3 movement = new Vector3(
			speed.x * direction.x, 
			speed.y * direction.y, 
			0);
		
		// Inside FixedUpdate, Unity returns the fixed timestep for Time.deltaTime, so the movement
		// is per physics step.
		movement *= Time.deltaTime;
		transform.Translate(movement);
		
		// Randomly generate props
		if (mRandomPropGroup != null && mRandomPropPrefab.Length > 0)
		{
			// When the timer expires it restarts at a random value between mMinGenerationTime and
			// mMaxGenerationTime, and one random prefab spawns at x = 15, at the prefab's own
			// height.
			mRandomPropGenerationTime -= Time.deltaTime;
			if (mRandomPropGenerationTime <= 0.0f)
			{
				mRandomPropGenerationTime = Random.Range(mMinGenerationTime, mMaxGenerationTime);
				
				GameObject prefab = mRandomPropPrefab[Random.Range(0, mRandomPropPrefab.Length)];
				GameObject go = Instantiate(prefab) as GameObject;
				go.SetActive(true);
				go.transform.parent = mRandomPropGroup.transform;
				go.transform.localScale = mPropScale;
				go.transform.position = 
					new Vector3(15f, 
						prefab.transform.position.y, 
						transform.parent.position.z);
			}
			
			// Goes backwards over the children and destroys active props that have passed x = -20;
			// inactive children are skipped.
			for (int i = mRandomPropGroup.transform.childCount-1; i >= 0; --i)
			{
				if (!mRandomPropGroup.transform.GetChild(i).gameObject.activeSelf)
					continue;
				
				if (mRandomPropGroup.transform.GetChild(i).transform.position.x < -20.0f)
				{
					Destroy(mRandomPropGroup.transform.GetChild(i).gameObject);
				}
			}
		}
		
		if (isLinkedToCamera)
		{
			Camera.main.transform.Translate(movement);
		}
		
		Transform firstChildPart = mChildParts.FirstOrDefault();
		if (firstChildPart != null)
		{
			// Recycles only once the first part is both left of the camera's centre and no longer
			// visible, so the jump cannot be seen.
			if (firstChildPart.position.x < Camera.main.transform.position.x
				&& ((!firstChildPart.transform.renderer.IsVisibleFrom(Camera.main))))
			{
				Locale currentLocale = gameTimeController.locale;
				
				if (currentLocale == Locale.City)
				{
					firstChildPart.GetComponent<SpriteRenderer>().sprite = mCityVariantObjects[Random.Range(0, mCityVariantObjects.Length)];
				}
				else if (currentLocale == Locale.Outland)
				{
					firstChildPart.GetComponent<SpriteRenderer>().sprite = mOutlandVariantObjects[Random.Range(0, mOutlandVariantObjects.Length)];
				}
				else if (currentLocale == Locale.Shrine)
				{
					firstChildPart.GetComponent<SpriteRenderer>().sprite = mShrineVariantObjects[Random.Range(0, mShrineVariantObjects.Length)];
				}
				else if (currentLocale == Locale.Bamboo)
				{
					firstChildPart.GetComponent<SpriteRenderer>().sprite = mBambooVariantObjects[Random.Range(0, mBambooVariantObjects.Length)];
				}
				
				Transform lastChildPart = mChildParts.LastOrDefault().transform;
				Vector3 lastChildPartPos = lastChildPart.transform.position;
				Vector3 size = lastChildPart.renderer.bounds.max - lastChildPart.renderer.bounds.min;
				Vector3 childPartSize = firstChildPart.renderer.bounds.max - firstChildPart.renderer.bounds.min;
				// The gap between centres is half of each width. Example: the last part at x = 10,
				// both parts 8 wide, gives 4 + 4 = 8, so the part moves to x = 18.
				size = size / 2.0f + childPartSize / 2.0f;
				
				Vector3 pos = new Vector3(
					lastChildPartPos.x + size.x,
					firstChildPart.position.y, firstChildPart.position.z);
	
				firstChildPart.position = pos;
				
				// If the moved part would still be visible, it is pushed one more of its own
				// widths to the right.
				if (firstChildPart.transform.renderer.IsVisibleFrom(Camera.main))
				{
					pos.x += (firstChildPart.renderer.bounds.max - firstChildPart.renderer.bounds.min).x;
					firstChildPart.position = pos;
				}

				// mLocale holds the locale of the previous recycle; a difference means the scenery
				// just switched.
				if (mTransitionSprite != null && mLocale != currentLocale)
				{
					GameObject go = Instantiate(mTransitionSprite) as GameObject;
					go.SetActive(true);
					go.transform.parent = mRandomPropGroup.transform;
					go.transform.localScale = mTransitionSprite.transform.localScale;
					
					Vector3 offsetPos = size;
					float offset = 0.0f;
					
					if (mLocale == Locale.City)
					{
						offset = 4.5f;
					}
					else
					{
						offset = 0.0f;
					}
					
					// The transition sits half the centre gap left of the recycled part, so on the
					// seam. An extra 4.5 units shifts it right when the old locale was City.
					offsetPos.x = offsetPos.x / 2.0f - offset;
					offsetPos.y = 0.0f;
					offsetPos.z = 0.0f;
					
					offsetPos = firstChildPart.transform.position - offsetPos;
					offsetPos.y = mTransitionSprite.transform.position.y;
					
					go.transform.position = offsetPos;
					mLocale = currentLocale;
				}
				
				// Moves the recycled part to the end so the list stays ordered left to right.
				mChildParts.Remove(firstChildPart);
				mChildParts.Add(firstChildPart);	
			}
		}
	}
}
