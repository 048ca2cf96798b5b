/*
 * Runs the title scene: an opening sequence, then menus, a start transition and language, profile
 * and social buttons. Awake loads costume animators and frozen poses, and schedules a white flash
 * that peaks at 2.0 s, when Start's delayed FinishAnimation unfreezes the characters, shows the
 * buttons and unpauses. While unpaused, Update dims the character lights to match the game time
 * controller. SkipAnimation snaps every tween to its end and calls the same FinishAnimation, which
 * a flag limits to one run. PressedStart runs a timed chain of scroll sound, rope slice and scene
 * load.
 */
using UnityEngine;
using System.Collections.Generic;


public class TitleScreenController : MonoBehaviour
{

    [SerializeField] private GameObject mOptionsGroup;
    [SerializeField] private GameObject mCollectionGroup;
    [SerializeField] private GameObject mScoreGroup;
    [SerializeField] private GameObject mNyanMove;
    [SerializeField] private GameObject mWanMove;
    [SerializeField] private GameObject mButtonsGroup;
    [SerializeField] private GameObject mCreditsGroup;
    [SerializeField] private GameObject mSkipAnimationWindow;

    [SerializeField] private GameObject[] mTweenObjects;

    [SerializeField] private UISprite mScrollSprite;
    [SerializeField] private GameObject mScrollAnimations;
    [SerializeField] private GameObject mRopeSprite;
    [SerializeField] private GameObject mRopeSpriteNormal;
    [SerializeField] private GameObject mWhiteBG;
    [SerializeField] private Light mWanLight;
    [SerializeField] private Light mNyanLight;
    [SerializeField] private Light mLight;
    [SerializeField] private Color mNightColor = Color.blue;
    [SerializeField] private Color mDuskColor = Color.red;
    [SerializeField] private GameObject mResetConfirmationScreen;
    [SerializeField] private GameObject mAudioController;
    [SerializeField] private GameObject mQuitButton;

    /// <summary>
    /// Starts true so Update leaves the lights alone until FinishAnimation clears it.
    /// </summary>
    public bool mbPaused = true;
	private bool mbPlayedFinishAnimation = false;
    private bool mbPressedStart = false;

     

    /// <summary>
    /// Passed by ref to SpriteSlicer2D.SliceSprite and read afterwards to find the rope pieces.
    /// </summary>
    private List<SpriteSlicer2DSliceInfo> m_SlicedSpriteInfo = new List<SpriteSlicer2DSliceInfo>();

    /// <summary>
    /// Delays in seconds after PressedStart; serialized, so the Inspector can override these
    /// defaults.
    /// </summary>
    [SerializeField] private float kPlayScrollTime = 0.7f;
    [SerializeField] private float kSliceRopeTime = 0.5f;
    [SerializeField] private float kFinishStartAnimationTime = 1.25f;

    [SerializeField] private GameObject mEnglishLabel;
    [SerializeField] private GameObject mJapaneseLabel;
    
    /// <summary>
    /// Both lights get (1 - mTimeModifier) * 0.8, so a modifier of 0.25 gives 0.6 and a modifier of
    /// 1 turns them off. The controller is looked up by name on every call, and a scene without an
    /// object named "GameTimeController" throws here.
    /// </summary>
    void UpdateTime()
    {
        GameTimeController gameTimeController = GameObject.Find("GameTimeController").GetComponent<GameTimeController>();

        mWanLight.intensity = (1.0f - gameTimeController.mTimeModifier)*.8f;
        mNyanLight.intensity = (1.0f - gameTimeController.mTimeModifier)*.8f;
    }


    void Awake()
    {

        // The controller asset name comes from the saved costume, so each costume needs a matching
        // "WAN_" or "NYAN_" resource.
        mWanMove.GetComponent<Animator>().runtimeAnimatorController = Resources.Load("WAN_" + ProfileManager.GetInstance().profile.wanCostume) as RuntimeAnimatorController;
        mNyanMove.GetComponent<Animator>().runtimeAnimatorController = Resources.Load("NYAN_" + ProfileManager.GetInstance().profile.nyanCostume) as RuntimeAnimatorController;
        // Playback mode holds the characters until FinishAnimation calls StopPlayback.
        mWanMove.GetComponent<Animator>().StartPlayback();
        mNyanMove.GetComponent<Animator>().StartPlayback();

		Application.targetFrameRate = 60;

        Color colorToChange = Color.white;
        colorToChange.a = 0;
        // The white overlay fades in over 0.1 s from 1.8 s and back out at 2.0 s, covering the
        // moment Start's Invoke of FinishAnimation swaps in the playing characters and buttons.
        iTween.ValueTo(this.gameObject, iTween.Hash("from", colorToChange, "to", Color.white, "time", 0.1f, "delay", 1.8f, "onupdate", "OnColorUpdated"));
        iTween.ValueTo(this.gameObject, iTween.Hash("from", Color.white, "to", colorToChange, "time", 0.1f, "delay", 2.0f, "onupdate", "OnColorUpdated"));
    }

    void OnColorUpdated(Color inColor)
    {
        mWhiteBG.GetComponent<SpriteRenderer>().color = inColor;
    }

    void Start()
    {
        // Creates the audio object from resources only when the scene has none, then applies the
        // saved volumes to it.
        if (GameObject.Find("AudioController") == null)
        {
            GameObject go = Instantiate(Resources.Load("AudioController")) as GameObject;
            go.name = "AudioController";
            
            AudioManager.GetInstance().SetVolumeFromPlayerPrefs();
            
        }

        AudioController.StopMusic();
        
        Invoke("FinishAnimation", 2.0f);
        UpdateTime();

        // Frees assets left over from the previous scene.
        Resources.UnloadUnusedAssets();
    }

    void SliceRope()
    {
        Vector3 slicePlaneStart = mRopeSprite.transform.position;
        slicePlaneStart.y -= 500.0f;
        slicePlaneStart.x -= 0.05f;

        Vector3 slicePlaneEnd = mRopeSprite.transform.position;
        slicePlaneEnd.y += 500.0f;
        slicePlaneEnd.x -= 0.05f;

        // Start minus end is (0, -1000), which normalizes to (0, -1), so the force points straight
        // down.
        Vector2 force = slicePlaneStart - slicePlaneEnd;
        force.Normalize();

        SpriteSlicer2D.SliceSprite(slicePlaneStart, slicePlaneEnd, mRopeSprite, false, ref m_SlicedSpriteInfo);

        if (m_SlicedSpriteInfo.Count > 0)
        {
            for (int i = 0; i < m_SlicedSpriteInfo.Count; i++)
            {

                for (int j = 0; j < m_SlicedSpriteInfo[i].ChildObjects.Count; j++)
                {
                    // Skips pieces that are already destroyed or have no Rigidbody2D to push.
                    if (!m_SlicedSpriteInfo[i].ChildObjects[j] || !m_SlicedSpriteInfo[i].ChildObjects[j].GetComponent<Rigidbody2D>()) continue;

                    // Even-indexed pieces are pushed down and odd-indexed pieces up, each with
                    // magnitude 0.005, so the two halves separate.
                    if(j%2==0){
                        
                            m_SlicedSpriteInfo[i].ChildObjects[j].GetComponent<Rigidbody2D>().AddForce(force * 5f * .001f);
                        
                    }
                    else{
                       
                            m_SlicedSpriteInfo[i].ChildObjects[j].GetComponent<Rigidbody2D>().AddForce(force * -1f * 5f * .001f);
                    }
                    // Each piece is removed 0.5 s after the cut.
                    GameObject.Destroy(m_SlicedSpriteInfo[i].ChildObjects[j], .5f);
                }

                
            }
        }
    }

    void Authenticated(bool inbSuccess)
    {
        Debug.Log("SOMETHING happened.");
    }
    
    void FinishAnimation()
    {   
        // SkipAnimation and the delayed Invoke from Start can both reach here; the flag keeps the
        // music, sound and sign-in from starting twice.
        if(mbPlayedFinishAnimation){return;}

        mbPlayedFinishAnimation = true;

        PlayGameServices.authenticate();
        AudioController.PlayMusic("TitleTheme");

        AudioController.Play("swordching");
        
        mbPaused = false;

        mWanMove.GetComponent<Animator>().StopPlayback();
        mNyanMove.GetComponent<Animator>().StopPlayback();
        mButtonsGroup.SetActive(true);
        mSkipAnimationWindow.SetActive(false);
        
    }

    void Update()
    {
        if (!mbPaused)
        {
            UpdateTime();
        }
    }

    public void QuitButton()
    {
        Application.Quit();
    }

    /// <summary>
    /// Every tween object is forced to its final state so the menu looks as it would at the end of
    /// the intro.
    /// </summary>
    public void SkipAnimation()
    {
        for (int i = 0; i < mTweenObjects.Length; i++)
        {
            // The white overlay is driven by iTween on this object rather than by UITweeners.
            if (mTweenObjects[i].name.Equals("WhiteBG"))
            {
                // Awake started two ValueTo tweens on this object, so two iTween components are
                // removed before the flash is restarted with no delay.
                DestroyImmediate(this.GetComponent<iTween>());
                DestroyImmediate(this.GetComponent<iTween>());

                Color colorToChange = Color.white;
                colorToChange.a = 0;

                iTween.ValueTo(this.gameObject, iTween.Hash("from", colorToChange, "to", Color.white, "time", 0.1f, "delay", 0.0f,
                    "onupdate", "OnColorUpdated"));
                iTween.ValueTo(this.gameObject, iTween.Hash("from", Color.white, "to", colorToChange, "time", 0.1f, "delay", 0.2f,
                    "onupdate", "OnColorUpdated"));
            }
            else
            {
                UITweener[] uitweenerArr = mTweenObjects[i].GetComponents<UITweener>();
                for (int j = 0; j < uitweenerArr.Length; j++)
                {
                    // Each UITweener jumps to its end value and is then disabled so it does not
                    // run on.
                    uitweenerArr[j].ResetToEnd();
                    uitweenerArr[j].enabled = false;
                }
            }
        }

        FinishAnimation();
    }
    
    public void PlayJump()
    {
        AudioController.Play("flipland");
    }

    public void PlaySlash()
    {
        AudioController.Play("slash");
    }

    public void PlayScroll()
    {
        AudioController.Play("scroll unroll");
    }

    public void PressedStart()
    {
        // Repeated presses are ignored once the transition has begun, so the invokes are never
        // queued twice.
        if (mbPressedStart)
        {
            return;
        }

        mbPressedStart = true;
        

        PlaySlash();
        

        // The plain rope is swapped for the sliceable sprite that SliceRope later cuts.
        mRopeSpriteNormal.SetActive(false);
        mRopeSprite.SetActive(true);

        mScrollSprite.gameObject.SetActive(false);
        mScrollAnimations.SetActive(true);

        // With the defaults, the slice happens at 0.5 s, the scroll sound at 0.7 s and the scene
        // change at 1.25 s.
        Invoke("PlayScroll", kPlayScrollTime);
        Invoke("SliceRope", kSliceRopeTime);

        Invoke("FinishPressedStart", kFinishStartAnimationTime);
    }

    public void FinishPressedStart()
    {
        Application.LoadLevel("ConfigurationScreen");
    }

    public void OpenOptions()
    {
        AudioController.Play("ui OK");
        mOptionsGroup.SetActive(true);
    }

    public void CloseOptions()
    {
        AudioController.Play("ui back");
        mOptionsGroup.SetActive(false);
    }

    public void OpenCollection()
    {
        AudioController.Play("ui OK");
        mCollectionGroup.SetActive(true);
    }

    public void CloseCollection()
    {
        AudioController.Play("ui back");
        mCollectionGroup.SetActive(false);
    }

    public void OpenScores()
    {
        mScoreGroup.SetActive(true);
    }

    public void CloseScores()
    {
        mScoreGroup.SetActive(false);
    }

    public void OpenCredits()
    {
        mCreditsGroup.SetActive(true);
    }

    public void TwitterButton()
    {
        SocialMediaManager.GetInstance().OpenTwitterPage();
    }

    public void FacebookButton()
    {
        SocialMediaManager.GetInstance().OpenFacebookURL();
    }

    public void ResetProfileButton()
    {
        mResetConfirmationScreen.SetActive(true);
    }

    public void CancelResetProfile()
    {
        mResetConfirmationScreen.SetActive(false);
    }

    public void ResetProfile()
    {
        ProfileManager.GetInstance().ResetProfile();
        // Reloading the title scene rebuilds it from the freshly reset profile.
        Application.LoadLevel("TitleScreen");
    }

    public void LoadEnglish()
    {
        // The choice is saved under "CurrentLocalization" and the scene is reloaded so its labels
        // are built in the new language.
        LocalizationManager.GetInstance().LoadLocalization(LocalizationRegion.English);
        PlayerPrefs.SetString("CurrentLocalization", "English");
        PlayerPrefs.Save();

        Application.LoadLevel("TitleScreen");
    }

    public void EnglishButton()
    {
        LocalizationManager.GetInstance().LoadLocalization(LocalizationRegion.English);
        PlayerPrefs.SetString("CurrentLocalization", "English");
        PlayerPrefs.Save();

        Application.LoadLevel("TitleScreen");
    }

    public void JapaneseButton()
    {
        LocalizationManager.GetInstance().LoadLocalization(LocalizationRegion.Japanese);
        PlayerPrefs.SetString("CurrentLocalization", "Japanese");
        PlayerPrefs.Save();

        Application.LoadLevel("TitleScreen");
    }

    public void PolishButton()
    {
        LocalizationManager.GetInstance().LoadLocalization(LocalizationRegion.Polish);
        PlayerPrefs.SetString("CurrentLocalization", "Polish");
        PlayerPrefs.Save();

        Application.LoadLevel("TitleScreen");
    }
}
