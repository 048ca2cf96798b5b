/*
 * Debug menu screen built on OnDeviceDebugItem. GUIMain lays out a column of buttons that add
 * health, deal damage or give an item through InGameController. An Unlock button adds every
 * costume and enemy archetype to the profile and saves it. When the menu is destroyed,
 * DebugEditorStatus is saved if an instance exists.
 */
using UnityEngine;

public class OnDeviceDebugItem_Menu : OnDeviceDebugItem {
	
	// async load
	AsyncOperation async;
	
	public int mIntStars;
	
	// General Parameter
	public int mNumColumns = 2;
	public float mHeaderSpace = 80;
	public float mOuterSpace = 50;
	public float mInnerSpace = 10;
	public Vector2 mCenter = new Vector2(0, -100);
	public string mAddStars = "0";
	
	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}
	
	void OnDestroy()
	{
		// Save editor status
		if (DebugEditorStatus.GetInstance () != null) {
			DebugEditorStatus.GetInstance ().Save ();
		}
	}
	
	private void CreateItem(int inIndex)
	{
		// An index at or past mChildItems.Length is only logged; a created child becomes
		// mCurrentItem, so the base OnGUI stops drawing this menu.
		if (inIndex < mChildItems.Length) {
			mCurrentItem = (GameObject)Instantiate (mChildItems [inIndex]);
			mCurrentItem.transform.parent = transform;
		} else {
			Debug.LogError ("Out of range CreateItem(" + inIndex + ")");
		}
	}

	public override void GUIMain () {
		GUILayout.BeginArea (new Rect (0, 15, 200, 600));
		GUILayout.BeginVertical ();

		if (GUILayout.Button ("GiveHealth")) {
			// A single call with 1 adds health, while the damage button passes 8.
			InGameController.GetInstance().AddHealth(1);
		}

		if (GUILayout.Button ("KillHealth")) {
			InGameController.GetInstance().DealDamage(8);
		}

		GUILayout.Space (40);

		if (GUILayout.Button ("GiveItem")) {
			InGameController.GetInstance().AddItem (AttackType.LargeLine);
		}
	
		if (GUILayout.Button ("Unlock"))
		{
			// Unlock all costumes and seen enemies.
			ProfileManager profileManager = ProfileManager.GetInstance();
			for (int i = 0; i < profileManager.costumes.Count; i++)
			{
				// The Contains checks keep both lists free of duplicates, so pressing Unlock twice
				// adds nothing the second time.
				if (!profileManager.profile.unlockedCostumes.Contains(profileManager.costumes[i].UID))
				{
					profileManager.profile.unlockedCostumes.Add(profileManager.costumes[i].UID);
				}
			}
			EnemyManager enemyManager = EnemyManager.GetInstance();
			for (int i = 0; i < enemyManager.NumEnemyArchetypes(); i++)
			{
				if (!profileManager.profile.seenEnemies.Contains(enemyManager.GetEnemyArchetypeForIndex(i).uid))
				{
					profileManager.profile.seenEnemies.Add(enemyManager.GetEnemyArchetypeForIndex(i).uid);
				}
			}
			// One save after both loops stores the costume and enemy unlocks together.
			profileManager.SaveProfile();
		}
	
		GUILayout.EndVertical ();
		GUILayout.EndArea ();
	}
}
