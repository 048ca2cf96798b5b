/*
 * Loads the display strings for one language from the WanNyanLocalize text resource into a
 * key-to-string table and answers lookups from it. The language comes from a saved player
 * preference. On first run it comes from the device language instead, and that choice is saved.
 * Language names and device languages are both converted to a region, and anything unrecognised
 * becomes English. One instance is found or created on demand and kept across scene loads.
 */
using UnityEngine;
using System.Collections.Generic;

public class LocalizationManager : MonoBehaviour {
	static LocalizationManager instance = null;
	public LocalizationRegion mCurrentLanguage;

	Dictionary<string,string>	mLocalizationTable = new Dictionary<string, string>();

	public static LocalizationManager GetInstance()
	{
		if (instance == null)
		{
			instance = FindObjectOfType( typeof(LocalizationManager) ) as LocalizationManager;
			if (instance == null)
			{
				GameObject lLocalizationManagerGO = new GameObject("LocalizationManager");
				instance = lLocalizationManagerGO.AddComponent<LocalizationManager>();
					
				// Settings are loaded and UI labels told to relocalize only for a newly created
				// instance; an instance found in the scene is returned as it is.
				instance.ReloadLocalizationSettings();
				UIRoot.Broadcast("OnLocalize", instance);
				DontDestroyOnLoad(instance.gameObject);
			}
		}
		return instance;
	}

	public static string GetStringForLocalizationRegion(LocalizationRegion inRegion)
	{
		if (inRegion == LocalizationRegion.Japanese)
		{
			return "Japanese";
		}
		else if (inRegion == LocalizationRegion.Polish)
		{
			return "Polish";
		}
		else
		{
			return "English";
		}
	}

	public static LocalizationRegion GetLocalizationRegionForString(string inLanguageString)
	{
		if (inLanguageString.Equals("Japanese"))
		{
			return LocalizationRegion.Japanese;
		}
		else if (inLanguageString.Equals("Polish"))
		{
			return LocalizationRegion.Polish;
		}
		else
		{
			return LocalizationRegion.English;
		}
		
	}
	
	public static LocalizationRegion GetLocalizationRegionForLanguage(SystemLanguage inLanguage)
	{
		if (inLanguage == SystemLanguage.Japanese)
		{
			return LocalizationRegion.Japanese;
		}
		else if (inLanguage == SystemLanguage.Polish)
		{
			return LocalizationRegion.Polish;
		}
		else
		{
			return LocalizationRegion.English;
		}
	}

	public void ReloadLocalizationSettings()
	{
		LocalizationRegion lRegion = GetLocalizationRegionForLanguage(Application.systemLanguage);
	
		// A saved choice overrides the device language, and on first run the device-derived choice
		// is written back so that later launches reuse it.
		if (PlayerPrefs.HasKey("CurrentLocalization"))
		{
			string lString = PlayerPrefs.GetString("CurrentLocalization");
			lRegion = GetLocalizationRegionForString(lString);
		}
		else
		{
			PlayerPrefs.SetString("CurrentLocalization", GetStringForLocalizationRegion(lRegion));
			PlayerPrefs.Save();
		}
		instance.LoadLocalization(lRegion);
	}

	public void LoadLocalization(LocalizationRegion inLanguage)
	{
		mCurrentLanguage = inLanguage;
		mLocalizationTable = new Dictionary<string, string>();

		TextAsset lLocalizationTextAsset;
		lLocalizationTextAsset = Resources.Load("WanNyanLocalize") as TextAsset;
		// Each line holds one key and its backtick-separated fields: field 0 is the key, and the
		// text for a region sits in field 2 plus that region's enum value.
		string[] lTextLines = lLocalizationTextAsset.ToString().Split('\n');
		for (int i = 0; i < lTextLines.Length; ++i)
		{
			// Get the key first
			List<string> lLanguageLineList = new List<string>( lTextLines[i].Split('`') );
			// A line needs enough fields for the chosen column; for region value 1, for example,
			// it needs at least four fields and reads field 3. Shorter lines are skipped, and when
			// a key repeats, the first line wins.
			if (lLanguageLineList.Count > 0 && lLanguageLineList.Count >= 3 + (int)inLanguage)
			{
				if (!mLocalizationTable.ContainsKey(lLanguageLineList[0]))
				{
					string lString = lLanguageLineList[2 + (int)inLanguage];
					// A pipe in the text stands for a line break.
					lString = lString.Replace('|', '\n');
					mLocalizationTable.Add(lLanguageLineList[0], lString);
				}
			}
		}
	}

	public bool HasKey(string inKey)
	{
		return (mLocalizationTable.ContainsKey(inKey));
	}

	public string GetStringForKey(string inKey)
	{
		if (mLocalizationTable.ContainsKey(inKey))
		{
			return mLocalizationTable[inKey];
		}
		// A missing key returns a visible marker instead of null or an exception.
		return "NOTLOCALIZED";
	}
}
