/*
 * Loads the saved music and sound effect volumes into two sliders and saves them back to
 * PlayerPrefs, reapplying them through AudioManager whenever they change.
 */
using UnityEngine;

public class VolumeController : MonoBehaviour {

    [SerializeField] private UISlider mBGMSlider;
    [SerializeField] private UISlider mSESlider;

    /// <summary>
    /// True while Start fills in the sliders, so a sound change made during setup is saved without
    /// playing the test sound.
    /// </summary>
    private bool mbInitializing;
    private bool mbFinishedPlaySound;

	// Use this for initialization
	void Start () {
        mbInitializing = true;
        AudioManager am = AudioManager.GetInstance();

        // A missing key gives 0, so the sliders start at zero volume on first run.
        float bgmVol = PlayerPrefs.GetFloat("MusicVolume");
        float sfxVol = PlayerPrefs.GetFloat("SFXVolume");

        mBGMSlider.value = bgmVol;
        mSESlider.value = sfxVol;
        mSESlider.ForceUpdate();
        mBGMSlider.ForceUpdate();

        // The sound effect volume is saved when a drag ends rather than on every step of the drag.
        mSESlider.onDragFinished = OnChangedSFX;

        mbInitializing = false;
	}
	
	public void OnChangedBGM () {
        PlayerPrefs.SetFloat("MusicVolume", mBGMSlider.value);
        PlayerPrefs.Save();

        AudioManager.GetInstance().SetVolumeFromPlayerPrefs();
	}

    public void OnChangedSFX()
    {

        PlayerPrefs.SetFloat("SFXVolume", mSESlider.value);
        PlayerPrefs.Save();

        AudioManager.GetInstance().SetVolumeFromPlayerPrefs();
        if (!mbInitializing)
        {
            // A short test sound lets the player hear the new effect volume.
            AudioController.Play("slash");
        }
    }

	
}
