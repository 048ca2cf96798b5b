using UnityEngine;
using System;
using System.Collections.Generic;

public class SocialMediaManager : MonoBehaviour {
	static SocialMediaManager instance = null;

	public static SocialMediaManager GetInstance()
	{
		if (instance == null)
		{
			instance = FindObjectOfType( typeof(SocialMediaManager) ) as SocialMediaManager;
			if (instance == null)
			{
				GameObject lMenuControllerGO = new GameObject("SocialMediaManager");
				instance = lMenuControllerGO.AddComponent<SocialMediaManager>();
				instance.gameObject.AddComponent<SocialMediaManager>();
				DontDestroyOnLoad(instance.gameObject);
			}
		}
		return instance;
	}

	public void ShowTwitterInterface()
	{
		string lTweetString = null;
		LocalizationManager lLocalizationManager = LocalizationManager.GetInstance();
		int i = 0;
		List<string> lTWITTERSTRINGS = new List<string>();
		while(lLocalizationManager.HasKey("TWITTERSCORE_" + i))
		{
			lTWITTERSTRINGS.Add(lLocalizationManager.GetStringForKey("TWITTERSCORE_" + i));
			i++;
		}
		string lJpScoreString = lTWITTERSTRINGS[(UnityEngine.Random.Range(0, lTWITTERSTRINGS.Count))];
		lTweetString = string.Format(lJpScoreString, InGameController.GetInstance().score.points.ToString());

		lTweetString += " game.example/android ";
		string lTwitterUrl = "http://twitter.com/share?text=";
		lTweetString = WWW.EscapeURL(lTweetString);
		lTwitterUrl += lTweetString;
        Application.OpenURL(lTwitterUrl);
	}

	public void OpenFacebookURL()
	{
		Application.OpenURL("http://studio.example/facebook");
	}
	
	public void OpenTwitterPage()
	{
		Application.OpenURL("http://studio.example/twitter");
	}
}
