/*
 * Opens the studio's social pages and a Twitter share page in the system browser. The tweet is
 * built from a randomly chosen localized template and the current in-game score.
 */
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
				GameObject lSocialMediaManagerGO = new GameObject("SocialMediaManager");
				instance = lSocialMediaManagerGO.AddComponent<SocialMediaManager>();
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
		List<string> lTwitterStrings = new List<string>();
		// Collects TWITTERSCORE_0, TWITTERSCORE_1 and so on, stopping at the first missing number,
		// so templates must be numbered without gaps.
		while(lLocalizationManager.HasKey("TWITTERSCORE_" + i))
		{
			lTwitterStrings.Add(lLocalizationManager.GetStringForKey("TWITTERSCORE_" + i));
			i++;
		}
		string lScoreString = lTwitterStrings[UnityEngine.Random.Range(0, lTwitterStrings.Count)];
		// The template's {0} placeholder receives the score points, and the finished text with its
		// link is URL-escaped before being appended to the share address.
		lTweetString = string.Format(lScoreString, InGameController.GetInstance().score.points.ToString());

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
