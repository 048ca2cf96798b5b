/*
 * Loads enemy definitions from a text resource into EnemyArchetype records and hands them out by
 * index, by uid, at random, or filtered by time of day and locale. EnemyArchetype only holds data
 * behind property wrappers. EnemyManager is a singleton found in the scene or created on demand,
 * and it parses the data only when it creates itself. Enemy looks up its archetype by uid through
 * GetEnemyArchetypeForUID.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// isDay stays true unless the data row mentions Night. The other defaults are replaced by the
/// parsed values.
/// </summary>
public class EnemyArchetype
{
	string mUID = string.Empty;
	float mMinimumSpeed = 1f;
	float mMaximumSpeed = 1f;
	MovementType mMovementType;
	int mHealth = 1;
	int mMinSpawns = 1;
	int mMaxSpawns = 1;
	float mSpawnTime;
	bool mbIsDay = true;

	Locale mLocale;

	public string uid 
	{
		get
		{
			return mUID;
		}
		set
		{
			mUID = value;
		}
	}
	public float minimumSpeed
	{
		get
		{
			return mMinimumSpeed;
		}
		set
		{
			mMinimumSpeed = value;
		}
	}
	public float maximumSpeed
	{
		get
		{
			return mMaximumSpeed;
		}
		set
		{
			mMaximumSpeed = value;
		}
	}
	public MovementType movementType
	{
		get
		{
			return mMovementType;
		}
		set
		{
		    mMovementType = value;
		}
	}
	public int health
	{
		get
		{
			return mHealth;
		}
		set
		{
			mHealth = value;
		}
	}
	public int minSpawns 
	{
		get
		{
			return mMinSpawns;
		}
		set
		{
			mMinSpawns = value;
		}
	}
	public int maxSpawns
	{
		get
		{
			return mMaxSpawns;
		}
		set
		{
			mMaxSpawns = value;
		}
	}
	public float spawnTime
	{
		get
		{
			return mSpawnTime;
		}
		set 
		{
			mSpawnTime = value;
		}
	}

	public bool isDay 
	{
		get
		{
			return mbIsDay;
		}
		set
		{
			mbIsDay = value;
		}
	}

	public Locale locale
	{
		get
		{
			return mLocale;
		}
		set
		{
			mLocale = value;
		}
	}
}


public class EnemyManager : MonoBehaviour {

	static EnemyManager instance;
	List<EnemyArchetype> mEnemyArchetypes = new List<EnemyArchetype>();

	/// <summary>
	/// Prefers an EnemyManager already in the scene. Otherwise it creates one on a new GameObject
	/// that survives scene loads and loads its data. Unity's bool test treats a destroyed instance
	/// as missing.
	/// </summary>
	public static EnemyManager GetInstance()
	{
		if (!instance)
		{
			instance = FindObjectOfType(typeof(EnemyManager)) as EnemyManager;

			if (!instance)
			{
				instance = new GameObject("EnemyManager").AddComponent<EnemyManager>();

				instance.InitializeEnemyData();
					
				DontDestroyOnLoad(instance.gameObject);
			}
		}
		
		return instance;

	}

	public int NumEnemyArchetypes()
	{
		return mEnemyArchetypes.Count;
	}

	/// <summary>
	/// An index outside 0 to Count-1 throws.
	/// </summary>
	public EnemyArchetype GetEnemyArchetypeForIndex(int inIndex)
	{
		return mEnemyArchetypes[inIndex];
	}

	/// <summary>
	/// Linear search on exact uid. The first match wins, and null is returned if none matches.
	/// </summary>
	public EnemyArchetype GetEnemyArchetypeForUID(string inUID)
	{
		for (int enemyCounter = 0; enemyCounter < mEnemyArchetypes.Count; enemyCounter++)
		{
			if (mEnemyArchetypes[enemyCounter].uid.Equals (inUID))
			{
				return mEnemyArchetypes[enemyCounter];
			}
		}

		return null;
	}

	public EnemyArchetype GetRandomEnemyArchetype()
	{
		return mEnemyArchetypes[Random.Range (0, mEnemyArchetypes.Count)];
	}

	/// <summary>
	/// Counts as day when the time modifier is above 0.3. Picks uniformly among archetypes whose
	/// day flag and locale both match the current ones. If none match, indexing the empty list
	/// throws.
	/// </summary>
	public EnemyArchetype GetRandomCurrentMonster()
	{
		float timeModifier = InGameController.GetInstance().gameTimeController.mTimeModifier;
		bool bIsDay = timeModifier > 0.3f;

		Locale curLocale = InGameController.GetInstance().gameTimeController.locale;

		List<EnemyArchetype> archetypes = new List<EnemyArchetype>();
		for (int enemyCounter = 0; enemyCounter < mEnemyArchetypes.Count; enemyCounter++)
		{
			if (bIsDay == mEnemyArchetypes[enemyCounter].isDay && curLocale == mEnemyArchetypes[enemyCounter].locale)
			{
				archetypes.Add (mEnemyArchetypes[enemyCounter]);
			}
		}

		return archetypes[Random.Range (0, archetypes.Count)];
		
	}

	public void InitializeEnemyData()
	{
		mEnemyArchetypes.Clear ();

		TextAsset textAsset = Resources.Load ("WanNyanSlashMonsters") as TextAsset;
		string[] lines = textAsset.ToString().Split('\n');
		for (int i = 1; i < lines.Length; i++) 
		{
			string[] values = lines[i].Split('`');
			if (values.Length > 1)
			{
				EnemyArchetype newArchetype = new EnemyArchetype();
				
				newArchetype.uid = values[0];
				newArchetype.movementType = Enemy.GetMovementTypeForString(values[2]);
				// Floats are parsed with the invariant culture, so a dot is the decimal separator
				// whatever the device locale.
				newArchetype.minimumSpeed = float.Parse(values[3], System.Globalization.CultureInfo.InvariantCulture);
				newArchetype.maximumSpeed = float.Parse(values[4], System.Globalization.CultureInfo.InvariantCulture);
				newArchetype.health = int.Parse(values[5]);
				newArchetype.minSpawns = int.Parse(values[6]);
				newArchetype.maxSpawns = int.Parse(values[7]);
				newArchetype.spawnTime = float.Parse(values[8], System.Globalization.CultureInfo.InvariantCulture);
				if (values[9].Contains("Night"))
				{
					newArchetype.isDay = false;
				}

				// Trim removes a carriage return left on the last column, since lines are split on
				// newline only.
				newArchetype.locale = InGameController.GetLocaleForString(values[10].Trim());

				mEnemyArchetypes.Add (newArchetype);
			}
		}
	}
}
