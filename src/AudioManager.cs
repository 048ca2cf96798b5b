/*
 * Gives the game one audio object: it finds or creates the manager, loads saved music and effect
 * volumes into AudioController categories, and plays music on its own AudioSource. Each sound
 * effect gets its own short-lived GameObject, which is tracked in a list. Every frame, Update
 * compares the inspector master volumes with the last applied values and pushes any change to the
 * music source and the live effects. Finished effects destroy themselves and are then dropped from
 * the list.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AudioManager : MonoBehaviour {
	/// <summary>
	/// Cached by GetInstance; stays null until the first call looks for or builds a manager.
	/// </summary>
	private static AudioManager instance = null;
	
	[SerializeField]
	public float mMasterBGMVolume;
	[SerializeField]
	public float mMasterSEVolume;
	
	/// <summary>
	/// Last volumes actually applied. Both start at 0, so the first Update applies any non-zero
	/// inspector value, and music played before that starts at volume 0.
	/// </summary>
	private float mCurrentMasterBGMVolume;
	private float mCurrentMasterSEVolume;
	private bool mbSFXIsPlaying = false;
	
	public bool sfxIsPlaying
	{
		get { return mbSFXIsPlaying; }
	}
		
	/// <summary>
	/// One entry per playing effect object; entries become null once Unity destroys them.
	/// </summary>
	private List<GameObject> mLiveSEList = 
		new List<GameObject>(); 	
	
	/// <summary>
	/// Looks for an existing manager in the scene first. Only if none exists does it build one,
	/// with an AudioSource for music, and keep it across scene loads.
	/// </summary>
	public static AudioManager GetInstance()
	{
		if (instance == null)
		{
			instance = GameObject.FindObjectOfType(typeof(AudioManager)) as AudioManager;
			
			//If it's still not found, add one
			if (instance == null)
			{
				instance = new GameObject("AudioManager").AddComponent<AudioManager>();
				instance.gameObject.AddComponent<AudioSource>();
				DontDestroyOnLoad(instance.gameObject);
			}
		}
		
		return instance;
	}

	/// <summary>
	/// A missing key is written as 1.0 and saved, so later runs take the first branch.
	/// </summary>
	public void SetVolumeFromPlayerPrefs()
	{
		if (PlayerPrefs.HasKey("MusicVolume"))
			AudioController.SetCategoryVolume("BGM", PlayerPrefs.GetFloat("MusicVolume"));
		else
		{
			PlayerPrefs.SetFloat("MusicVolume", 1.0f);
			AudioController.SetCategoryVolume("BGM", 1.0f);
			PlayerPrefs.Save();
		}
		
		if (PlayerPrefs.HasKey("SFXVolume"))
			AudioController.SetCategoryVolume("SFX", PlayerPrefs.GetFloat("SFXVolume"));
		else
		{
			PlayerPrefs.SetFloat("SFXVolume", 1.0f);
			AudioController.SetCategoryVolume("SFX", 1.0f);
			PlayerPrefs.Save();
		}
	}

	private void Start()
	{
		SetVolumeFromPlayerPrefs();
	}
	
	void OnDestroy()
	{
		// Destroys any effect objects still alive, so none outlives the manager.
		for (int i = mLiveSEList.Count-1; i >= 0; --i)
		{
			Destroy(mLiveSEList[i]);
		}
		mLiveSEList.Clear();
	}
	
	void Update()
	{
		if (mMasterBGMVolume != mCurrentMasterBGMVolume)
		{
			ApplyMasterBGMVolume();
		}
		
		// Walks backwards so that RemoveAt does not shift entries that have not yet been checked.
		for (int i = mLiveSEList.Count-1; i >= 0; --i)
		{
			if (mLiveSEList[i] == null)
			{
				mLiveSEList.RemoveAt(i);
			}
		}
		
		if (mMasterSEVolume != mCurrentMasterSEVolume)
		{
			ApplyMasterSEVolume();
		}
	}
	
	void ApplyMasterSEVolume()
	{
		for (int i = 0; i < mLiveSEList.Count; ++i)
		{
			if (mLiveSEList[i] != null)
				mLiveSEList[i].GetComponent<AudioSource>().volume = mMasterSEVolume;
		}
		
		mCurrentMasterSEVolume = mMasterSEVolume;
	}
	
	/// <summary>
	/// A master volume of 0 mutes AudioController instead of setting the category to 0. Any
	/// positive value unmutes it and sets the BGM category.
	/// </summary>
	public void ApplyMasterBGMVolume()
	{
		AudioSource bgm = GetComponent<AudioSource>();
		bgm.volume = mMasterBGMVolume;
		
		mCurrentMasterBGMVolume = mMasterBGMVolume;
		
		if (mMasterBGMVolume > 0.0f)
		{
			AudioController.MuteSound(false);
			AudioController.SetCategoryVolume("BGM", mMasterBGMVolume);
		}
		else
		{
			AudioController.MuteSound(true);
		}
	}
	
	AudioClip GetClip(string inClipName)
	{
		// Loads from a Resources folder; the result is null when no AudioClip has that name.
		return (Resources.Load(inClipName, typeof(AudioClip)) as AudioClip);
	}
	
	public void StopBGM()
	{	
		AudioSource bgm = GetComponent<AudioSource>();
		bgm.Stop();
		
		// The flag behind sfxIsPlaying is cleared here and set by PlayBGM, so it reports the music
		// source's play state.
		mbSFXIsPlaying = false;
	}
	
	public void PlayBGM(string inBGMFilename, bool inbLoop)
	{	
		AudioSource bgm = GetComponent<AudioSource>();
		bgm.clip = GetClip(inBGMFilename);
		bgm.loop = inbLoop;
		bgm.volume = mCurrentMasterBGMVolume;
		bgm.Play();
		
		mbSFXIsPlaying = true;
	}
	
	public void PlaySE(string inSFXFilename, bool inbOverrideVolume = false)
	{	
		PlaySE(inSFXFilename, new Vector3(0,0,0), inbOverrideVolume);
	}
	
	public void PlaySE(string inSFXFilename, Vector3 inPosition, bool inbOverrideVolume = false)
	{	
		// With inbOverrideVolume set, the effect uses the music volume rather than the effect
		// volume.
		GameObject go = new GameObject("One shot audio");
		AudioSource sfx = go.AddComponent<AudioSource>();
		go.transform.position = inPosition;
		sfx.clip = GetClip(inSFXFilename);
		if (inbOverrideVolume)
			sfx.volume = mCurrentMasterBGMVolume;
		else
			sfx.volume = mCurrentMasterSEVolume;
		sfx.Play();
		
		if (sfx.clip != null)
		{
			// The object is destroyed once the clip length has passed, and Update then removes its
			// null entry. A missing clip destroys the object at once and never tracks it.
			Destroy(go, sfx.clip.length);
			
			mLiveSEList.Add(go);
		}
		else
		{
			Destroy(go);
		}	
	}
}
