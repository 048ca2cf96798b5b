/*
 * When the scene starts, fills this object with a random number of petal sprites made from a
 * prefab. Each petal gets a random local position inside the configured box and one of five sakura
 * sprites, drawn pixel-perfect.
 */
using UnityEngine;

public class FlowerGenerator : MonoBehaviour
{

	[SerializeField]
	GameObject mPetalPrefab;

	[SerializeField]
	float kStartMinY = 400f;

	[SerializeField]
	float kStartMaxY = 1600f;

	[SerializeField]
	float kStartMinX = -300f;
	
	[SerializeField]
	float kStartMaxX = 300f;

	[SerializeField]
	int kMinNumPetals = 30;
	
	[SerializeField]
	int kMaxNumPetals = 50;
	
	void Start()
	{
		// Integer Random.Range excludes its maximum, so the defaults give 30 to 49 petals.
		int numPetals = Random.Range(kMinNumPetals, kMaxNumPetals);
		
		for (int counter = 0; counter < numPetals; counter++)
		{
			GameObject petal = Instantiate(mPetalPrefab) as GameObject;
			petal.transform.parent = transform;
			petal.transform.localScale = new Vector3(1f , 1f, 1f);
			
			float ySpawnPosition = Random.Range(kStartMinY, kStartMaxY);
			
			petal.transform.localPosition = new Vector3(Random.Range (kStartMinX, kStartMaxX), ySpawnPosition, 0f);
			
			// Sprite names run from sakura_0 to sakura_4.
			petal.GetComponent<UISprite>().spriteName = "sakura_" + Random.Range (0, 5);
			petal.GetComponent<UISprite>().MakePixelPerfect();
			petal.SetActive(true);
		}
		
	}
}
