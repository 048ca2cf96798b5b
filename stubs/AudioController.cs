// Stand-in for the audio toolkit's AudioController, loaded as the "AudioController" prefab. There
// is no sound device: it keeps the category volumes and the music playing, and prints what it
// would play. Like the toolkit's, the controller stays across level loads.
using System.Collections.Generic;
using UnityEngine;

public class AudioController : MonoBehaviour
{
	static Dictionary<string, float> mCategoryVolumes = new Dictionary<string, float>();
	static string mMusic = string.Empty;
	static bool mbMuted;

	public static string music
	{
		get { return mMusic; }
	}

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public static float GetCategoryVolume(string inCategory)
	{
		float volume;
		return mCategoryVolumes.TryGetValue(inCategory, out volume) ? volume : 1f;
	}

	public static void Play(string inAudioID)
	{
		System.Console.WriteLine("[audio] play " + inAudioID);
	}

	public static void PlayMusic(string inAudioID)
	{
		mMusic = inAudioID;
		System.Console.WriteLine("[audio] music " + inAudioID);
	}

	public static void StopMusic()
	{
		mMusic = string.Empty;
		System.Console.WriteLine("[audio] music stopped");
	}

	public static void SetCategoryVolume(string inCategory, float inVolume)
	{
		mCategoryVolumes[inCategory] = inVolume;
		System.Console.WriteLine("[audio] " + inCategory + " volume " + inVolume);
	}

	public static void MuteSound(bool inbMute)
	{
		mbMuted = inbMute;
		System.Console.WriteLine("[audio] muted " + inbMute);
	}
}
