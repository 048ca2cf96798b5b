/*
 * Holds the player's saved profile and the costume catalogue. ProfileManager is created on first
 * use. It fills the catalogue from the WanNyanSlashCostumes text resource, then loads the Profile
 * from JSON in PlayerPrefs and fills in any missing costume fields. Profile records lifetime stats
 * and a top-ten score list, and its stat setters unlock costumes once thresholds are reached.
 * AddHighScore saves through the manager whenever the list changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class Costume {
	
	private string			mUID = string.Empty;
	private CostumeAbility	mCostumeAbility;
	
	public Costume()
	{
	}
	
	public string UID {
		get { return mUID; }
		set { mUID = value; }
	}
	public CostumeAbility costumeAbility {
		get { return mCostumeAbility; }
		set { mCostumeAbility = value; }
	}
	
	/// <summary>
	/// Matches the ability name exactly and with case; any other text gives None.
	/// </summary>
	public static CostumeAbility GetCostumeAbilityForString(string inString)
	{
		if (inString.Equals("ComboHeal"))
		{
			return CostumeAbility.ComboHeal;
		}
		else if (inString.Equals("ComboItem"))
		{
			return CostumeAbility.ComboItem;
		}
		else if (inString.Equals("Speed"))
		{
			return CostumeAbility.Speed;
		}
		else if (inString.Equals("ChainGauge"))
		{
			return CostumeAbility.ChainGauge;
		}
		else if (inString.Equals("NightPower"))
		{
			return CostumeAbility.NightPower;
		}
		else if (inString.Equals("ExtraHealth"))
		{
			return CostumeAbility.ExtraHealth;
		}
		else if (inString.Equals("Assassin"))
		{
			return CostumeAbility.Assassin;
		}
		else if (inString.Equals("FastChain"))
		{
			return CostumeAbility.FastChain;
		}
		else if (inString.Equals("SlowPower"))
		{
			return CostumeAbility.SlowPower;
		}
		else if (inString.Equals("Defense"))
		{
			return CostumeAbility.Defense;
		}
		else if (inString.Equals("ChainLine"))
		{
			return CostumeAbility.ChainLine;
		}
		else
		{
			return CostumeAbility.None;
		}
	}
}

public class Profile {
	private int				mNumPlays;
	private int				mNumTotalKills;
	private int				mHighestChain;
	private int				mNumItemsPicked;
	private int				mHighestDaysSurvived;
	private int				mHighestCombo;
	private float			mKMTravelled;
	private List<Score>		mHighScores = new List<Score>();
	private List<string>	mUnlockedCostumes = new List<string>();
	private string			mWanCostume = "COS_NORM";
	private string			mNyanCostume = "COS_NORM";
	private List<string>	mSeenEnemies = new List<string>();
	private TutorialFlags	mTutorialFlags = TutorialFlags.None;
	
	public Profile()
	{
	}

	public List<Score> highScores {
		get { return mHighScores; }
		set { mHighScores = value; }
	}
	public List<string> unlockedCostumes {
		get { return mUnlockedCostumes; }
		set { mUnlockedCostumes = value; }
	}
	
	/// <summary>
	/// Duplicate costumes are ignored, and the in-game controller hears about a new costume only
	/// while the MainGame scene is loaded.
	/// </summary>
	public void AddCostume(string inCostume)
	{
		if (!mUnlockedCostumes.Contains(inCostume))
		{
			mUnlockedCostumes.Add(inCostume);
			if (Application.loadedLevelName.Equals("MainGame"))
			{
				InGameController.GetInstance().ShowNewCostume();
			}
		}
	}

	public string wanCostume {
		get { return mWanCostume; }
		set { mWanCostume = value; }
	}
	public string nyanCostume {
		get { return mNyanCostume; }
		set { mNyanCostume = value; }
	}
	public List<string> seenEnemies {
		get { return mSeenEnemies; }
		set { mSeenEnemies = value; }
	}
	public int numPlays {
		get { return mNumPlays; }
		set { mNumPlays = value; }
	}
	public TutorialFlags tutorialFlags {
		get { return mTutorialFlags; }
		set { mTutorialFlags = value; }
	}
	public int numTotalKills {
		get { return mNumTotalKills; }
		set {
				mNumTotalKills = value;
				// Each threshold setter unlocks its costume the first time the stored value
				// reaches the limit; setting 1000 or more kills, for example, adds COS_LEGEND.
				// Lowering the value does not remove a costume.
				if (mNumTotalKills >= 1000 && !unlockedCostumes.Contains("COS_LEGEND"))
				{
					AddCostume("COS_LEGEND");
				}
			}
	}
	public int highestChain {
		get { return mHighestChain; }
		set {
				mHighestChain = value;
				if (mHighestChain >= 35 && !unlockedCostumes.Contains("COS_UNITY"))
				{
					AddCostume("COS_UNITY");
				}
			}
	}
	public int numItemsPicked {
		get { return mNumItemsPicked; }
		set {
				mNumItemsPicked = value;
				if (mNumItemsPicked >= 250 && !unlockedCostumes.Contains("COS_PRIEST"))
				{
					AddCostume("COS_PRIEST");
				}
			}
	}
	public int highestDaysSurvived {
		get { return mHighestDaysSurvived; }
		set {
				mHighestDaysSurvived = value;
				if (mHighestDaysSurvived >= 3 && !unlockedCostumes.Contains("COS_SUIT"))
				{
					AddCostume("COS_SUIT");
				}
			}
	}
	public int highestCombo {
		get { return mHighestCombo; }
		set {
				mHighestCombo = value;
				if (mHighestCombo >= 7 && !unlockedCostumes.Contains("COS_MEDICAL"))
				{
					AddCostume("COS_MEDICAL");
				}
			}
	}
	public float kmTravelled {
		get { return mKMTravelled; }
		set { mKMTravelled = value; }
	}
	
	/// <summary>
	/// Keeps the list sorted by points, highest first, and capped at ten. A new score goes in front
	/// of the first entry it strictly beats, so ties rank after older scores. With 500 and 300
	/// stored, for example, 400 goes in at index 1 and the call returns false. True means a new
	/// first place, including the first score on an empty list. A score that beats nothing on a
	/// full list is neither stored nor saved.
	/// </summary>
	public bool AddHighScore(Score inNewScore)
	{
		for (int i = 0; i < mHighScores.Count; i++)
		{
			if (inNewScore.points > mHighScores[i].points)
			{
				mHighScores.Insert(i, inNewScore);
				if (mHighScores.Count > 10)
				{
					mHighScores.RemoveAt(10); // Always only 10
				}
				ProfileManager.GetInstance().SaveProfile();

				if (i == 0)	// We have the new #1 score
				{
					return true;
				}
				return false;
			}
		}

		// We didn't find our spot on the high scores.
		// Check to see if there is room left at the end.
		if (mHighScores.Count < 10)
		{
			mHighScores.Add(inNewScore);
			ProfileManager.GetInstance().SaveProfile();
			return mHighScores.Count == 1;
		}
		return false;
	}
	
	public int GetNumVisitedAreas()
	{
		// 1 area per 133.33 km
		float lAreaSwitchKM = 133.33333f;
		
		// For example, 300 km gives 2.25, which is truncated to 2 areas.
		float lAreaNumberUN = (mKMTravelled / lAreaSwitchKM);
		
		// Round down
		int lAreaNumber = (int)lAreaNumberUN;
		
		return lAreaNumber;
	}
	
}

public class ProfileManager : MonoBehaviour {

	private static ProfileManager instance;
	private Profile mProfile = new Profile();
	private List<Costume> mCostumes = new List<Costume>();

	public static ProfileManager GetInstance()
	{
		// Unity's bool test on objects also treats a destroyed instance as missing.
		if(!instance)
		{
			instance = FindObjectOfType( typeof(ProfileManager) ) as ProfileManager;
			if(!instance)
			{
				GameObject container = new GameObject("ProfileManager");
				instance = container.AddComponent<ProfileManager>();
				
				// The catalogue and profile are loaded here only for a newly created manager; a
				// manager already in the scene skips both steps.
				instance.InitializeCostumes();
				instance.LoadProfile();
				
				DontDestroyOnLoad(instance.gameObject);
			}
		}
	
		return instance;
	}
	
	public Profile profile	{
		get { return mProfile; }
		set { mProfile = value; }
	}
	
	public List<Costume> costumes	{
		get { return mCostumes; }
	}

	/// <summary>
	/// With the key deleted, LoadProfile falls through to a fresh default profile.
	/// </summary>
	public void ResetProfile()
	{
		PlayerPrefs.DeleteKey("Profile");
		LoadProfile();
	}

	public Costume GetCostumeForID(string inID)
	{
		for (int i = 0; i < mCostumes.Count; ++i)
		{
			if (mCostumes[i].UID.Equals(inID))
			{
				return mCostumes[i];
			}
		}
		// The search is linear over the catalogue and returns null when no costume has that UID.
		return null;
	}
	
	public void SaveProfile()
	{
		if (mProfile == null)
		{
			LoadProfile();
		}
		// Serialized with LitJson and stored under the same key that LoadProfile reads.
		string lProfileString = LitJson.JsonMapper.ToJson(mProfile).ToString();

		PlayerPrefs.SetString("Profile", lProfileString);
	}
	
	public void LoadProfile()
	{
		if (PlayerPrefs.HasKey("Profile"))
		{
			mProfile = LitJson.JsonMapper.ToObject<Profile>(PlayerPrefs.GetString("Profile"));
		}
		else
		{
			mProfile = new Profile();
		}
		
		// Saved data may lack fields, so COS_NORM stays unlocked and each character falls back to
		// COS_NORM when its costume is empty.
		if (mProfile.unlockedCostumes == null)
		{
			mProfile.unlockedCostumes = new List<string>();
		}
		if (!mProfile.unlockedCostumes.Contains("COS_NORM"))
		{
			mProfile.unlockedCostumes.Add("COS_NORM");
		}
		
		if (string.IsNullOrEmpty(mProfile.wanCostume))
		{
			mProfile.wanCostume = "COS_NORM";
		}
		if (string.IsNullOrEmpty(mProfile.nyanCostume))
		{
			mProfile.nyanCostume = "COS_NORM";
		}
	}
	
	public void InitializeCostumes()
	{
		mCostumes.Clear();
		
		TextAsset lCostumeTextAsset;
		lCostumeTextAsset = Resources.Load("WanNyanSlashCostumes") as TextAsset;
		string[] lTextLines = lCostumeTextAsset.ToString().Split('\n');
		// Starts at 1 to skip the header line. Lines with one field or fewer are skipped;
		// otherwise field 0 is the UID and field 2 is the ability name.
		for (int i = 1; i < lTextLines.Length; ++i)
		{
			string[] lCostumeLineStrings = lTextLines[i].Split('`');
			if (lCostumeLineStrings.Length <= 1)
			{
				continue;
			}
			Costume lCostume = new Costume();
			lCostume.UID = lCostumeLineStrings[0];
			lCostume.costumeAbility = Costume.GetCostumeAbilityForString(lCostumeLineStrings[2]);
			mCostumes.Add(lCostume);
		}
	}
}
