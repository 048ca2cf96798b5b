/*
 * Runs one play session as a scene-wide singleton. Start resets health, gives two starter items,
 * applies difficulty and costumes, then plays an intro; a two-second Invoke of FinishStart either
 * unpauses or opens the tutorial. Until then, and whenever the shared paused flag is set, Update
 * and FixedUpdate do nothing; the flag also freezes both heroes and the enemy animators. Update
 * turns the first touch into dragging a hero, and FixedUpdate awards time points, drains the chain
 * gauge, ticks spawners and schedules new ones. Slash hits arrive through AddSlashedEnemy and are
 * settled in FinishSlash; damage lowers health, and at zero GameOver scales the score, saves the
 * profile and sets up a transition to the world map.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class InGameController : MonoBehaviour {
    /// <summary>
    /// Cached result of GetInstance; reassigned whenever the cached object compares equal to null.
    /// </summary>
    private static InGameController instance = null;
	
	/// <summary>
	/// Matches the exact, case-sensitive strings; any other string, including an empty one, gives
	/// Shrine, and a null argument throws because Equals is called on it.
	/// </summary>
	public static Locale GetLocaleForString(string inLocale)
	{
		if(inLocale.Equals("City"))
			return Locale.City;
		else if(inLocale.Equals("Outland"))
			return Locale.Outland;
		else if(inLocale.Equals("Bamboo"))
			return Locale.Bamboo;
		else
			return Locale.Shrine;
	}

    /// <summary>
    /// Unity's overloaded == treats a destroyed controller as null, so after a scene reload this
    /// searches the scene again. A new GameObject is created only when no controller exists, and a
    /// controller made that way has none of its serialized references assigned.
    /// </summary>
    public static InGameController GetInstance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType(typeof(InGameController)) as InGameController;

            if (instance == null)
            {
                GameObject container = new GameObject("InGameController");
                instance = container.AddComponent<InGameController>();
            }
        }
        return instance;
    }


    private Score mScore = new Score();
    /// <summary>
    /// The four bounds clamp every dragged touch position in world units, with y limited by
    /// upper/lower and x by right/left.
    /// </summary>
    [SerializeField]
    public float kUpperBounds = 4f;
    [SerializeField]
    public float kLowerBounds = -4f;
	[SerializeField]
	public float kRightBounds = 3f;
	[SerializeField]
	public float kLeftBounds = -3f;

    /// <summary>
    /// Upper limit for mChainGaugeTime; the chain slider shows mChainGaugeTime divided by this
    /// value.
    /// </summary>
    public const float kMaxChainGaugeTime = 7.0f;
    const float kTimeOffset = 50.0f;
    /// <summary>
    /// Sets the health restored in Start and the size of the top heart row, and AddHealth stops
    /// adding once health reaches twice this value (8).
    /// </summary>
    const int kStartingHealth = 4;
    /// <summary>
    /// Seconds between the single points that FixedUpdate awards for staying alive.
    /// </summary>
    const float kMaxMovePoint = 0.50f;

    [SerializeField]
    Hero mWan;
    public Hero wan
    {
        get { return mWan; }
    }

    [SerializeField]
    Hero mNyan;
    public Hero nyan
    {
        get { return mNyan; }
    }

    [SerializeField]
    private UILabel mPointsText;

    [SerializeField]
    private UIGrid mHeartsGrid;

    [SerializeField]
    private UIGrid mHeartsGridBottom;

    [SerializeField]
    private GameObject mEnemyPrefab;

    [SerializeField]
    private GameObject mFieldItemPrefab;

    [SerializeField]
    private GameObject mHeartPrefab;

    [SerializeField]
    private GameObject mMenuGroup;

    [SerializeField]
    private GameObject mQuitConfirmationGroup;

    [SerializeField]
    private GameObject mGameOverTransition;
    
    [SerializeField]
    private GameObject mGameOverGroup;

    [SerializeField]
    private GameObject mItemPrefab;

    [SerializeField]
    private GameObject mInventoryContainer;

    [SerializeField]
    private GameObject mComboEffect;

    [SerializeField]
    private UILabel mChainNumber;

    [SerializeField]
    private UILabel mComboEffectNumber;

    [SerializeField]
    private UISlider mChainGauge;

    [SerializeField]
    private GameObject mDamageEffect;

    [SerializeField]
    private GameObject mTutorial;

    [SerializeField]
    private GameObject mHighScoreEffect;
    
    [SerializeField]
    private GameObject mNewCostumeEffect;

    /// <summary>
    /// Filled on first use by the gameTimeController getter.
    /// </summary>
    private GameTimeController mGameTimeControllerCache;

    private bool mbPaused;

    /// <summary>
    /// mDraggingObject only has meaning while mbDragging is true; Update reads it only in that
    /// state.
    /// </summary>
    private bool mbDragging;
    private GameObject mDraggingObject;

    private Locale mLocale;
    
    /// <summary>
    /// Overwritten with kStartingHealth in Start, so the initializer never shows.
    /// </summary>
    private int mHealth = 10;
    private bool mbSpawnElite;
    private float mKMTravelled;
    /// <summary>
    /// Raised by PlayComboEffect and ShowComboEffect, lowered in FixedUpdate; when it reaches zero,
    /// the chain is cashed in through HideComboEffect.
    /// </summary>
    public float mChainGaugeTime = 0.0f;
    /// <summary>
    /// Running sum of combo sizes since the last HideComboEffect; it also raises the field-item
    /// drop chance.
    /// </summary>
    private int mCurrentChain; 

    [SerializeField]
    private GameObject mComboEffectPrefab;

    /// <summary>
    /// Objects hit during the current slash, each held once; FinishSlash empties it.
    /// </summary>
    private List<GameObject> mSlashedEnemies = new List<GameObject>();
    
    private List<Item> mItems = new List<Item>();
    /// <summary>
    /// -1 means no item is selected; a completed drag resets it.
    /// </summary>
    private int mSelectedItemIndex = -1;
    
    /// <summary>
    /// Starts at zero, so the first spawner is created on the first active FixedUpdate.
    /// </summary>
    public float mCreateEnemyDelay = 0f;

    private List<Spawner> mSpawnerList = new List<Spawner>();

    /// <summary>
    /// Set only by FinishStart; OpenMenu, Update and FixedUpdate do nothing before then.
    /// </summary>
    private bool mbFinishedStart;

    /// <summary>
    /// Keeps the high-score popup to one showing per controller instance.
    /// </summary>
    private bool mbShownHighScoreEffect;

    [SerializeField]
    private UISprite mGameOverCurtain;

    [SerializeField]
    private GameObject mElitePrefab;

    [SerializeField]
    private Color mNightColor = Color.blue;

    [SerializeField]
    private Color mDuskColor = Color.red;

    /// <summary>
    /// Countdown to the next survival point, refilled to kMaxMovePoint each time it runs out.
    /// </summary>
    float mMovePointTime = kMaxMovePoint;
    float mElapsedTime = 0.0f;
    
    /// <summary>
    /// Looks up an object by name on first use; if it is missing, GetComponent is called on null
    /// and throws.
    /// </summary>
    public GameTimeController gameTimeController
    {
        get
        {
            if(mGameTimeControllerCache == null)
            {
                mGameTimeControllerCache = GameObject.Find("GameTimeController").GetComponent<GameTimeController>();
            }

            return mGameTimeControllerCache;
        }
    }
    
    public void OpenTutorial()
    {
        mTutorial.SetActive(true);
    }

    /// <summary>
    /// The setter runs the whole pause or resume every time it is assigned. Only enemies that exist
    /// at that moment have their Animator toggled, and each Enemy is expected to carry an Animator.
    /// </summary>
    public bool paused
    {
        get { return mbPaused; }
        set
        {
            mbPaused = value;
            nyan.Pause(mbPaused);
            wan.Pause(mbPaused);

            Enemy[] enemyArr = FindObjectsOfType<Enemy>();
            for(int i = 0; i < enemyArr.Length;++i)
            {
                enemyArr[i].GetComponent<Animator>().enabled = !mbPaused;
            }
        }
    }

    public Score score
    {
        get { return mScore; }
    }

    public int health
    {
        get { return mHealth; }
    }

    public int selectedItemIndex
    {
        get { return mSelectedItemIndex; }
        set { mSelectedItemIndex = value; }
    }

    public float timeModifier
    {
        get
        {
            return gameTimeController.mTimeModifier;
        }
    }

    public bool bTimeDecreasing
    {
        get
        {
            return gameTimeController.mbTimeDecreasing;
        }
    }

    public Locale locale
    {
        get
        {
            return mLocale;
        }
    }

    public bool spawnElite
    {
        get { return mbSpawnElite; }
        set { mbSpawnElite = value; }
    }

    public float kmTravelled
    {
        get { return mKMTravelled; }
        set { mKMTravelled = value; }
    }

    /// <summary>
    /// A negative index gives null; any other index is read straight from mItems, so it must be a
    /// valid position in that list.
    /// </summary>
    public Item selectedItem
    {
        get
        {
            if(mSelectedItemIndex >= 0)
            {
                return mItems[mSelectedItemIndex];
            }
            return null;
        }
    }

    public bool IsDead()
    {
        return mHealth <= 0;
    }

    /// <summary>
    /// A combo of 7 or more triggers each hero's costume ability separately, so two heroes with
    /// ComboHeal give 2 health. The gauge gains one unit per hit, doubled when either hero has
    /// FastChain, and is capped at kMaxChainGaugeTime. The combo is added to the running chain and
    /// to both best-chain records.
    /// </summary>
    public void PlayComboEffect(int inCombo)
    {
        // Check for combo heal
        if(inCombo >= 7)
        {
            if(wan.costume.costumeAbility == CostumeAbility.ComboHeal)
            {
                AddHealth(1);
            }

            if(nyan.costume.costumeAbility == CostumeAbility.ComboHeal)
            {
                AddHealth(1);   
            }

            if(wan.costume.costumeAbility == CostumeAbility.ComboItem)
            {
                SpawnFieldItem(true);
            }

            if(nyan.costume.costumeAbility == CostumeAbility.ComboItem)
            {
                SpawnFieldItem(true);
            }

        }
        // Example: a 3-hit combo with FastChain adds 6, so a gauge at 2 would reach 8 and be
        // capped to 7.
        float kChainSpan = inCombo * 1.0f;
        if(wan.costume.costumeAbility == CostumeAbility.FastChain || nyan.costume.costumeAbility == CostumeAbility.FastChain)
        {
            kChainSpan *= 2;
        }

        mChainGaugeTime += kChainSpan;
        if(mChainGaugeTime > kMaxChainGaugeTime)
        {
            mChainGaugeTime = kMaxChainGaugeTime;
        }

        mCurrentChain += inCombo;
        if (score.highestChain < mCurrentChain)
        {
            score.highestChain = mCurrentChain;
        }
        if (ProfileManager.GetInstance().profile.highestChain < mCurrentChain)
        {
            ProfileManager.GetInstance().profile.highestChain = mCurrentChain;
        }


        // ShowComboEffect places the banner at x 600, so a negative x means it has been moved
        // away; a banner already shown is not restarted, only its number is updated.
        if (mComboEffect.transform.localPosition.x < 0.0f)
        {
            ShowComboEffect();
        }
        
        mChainNumber.text = mCurrentChain.ToString();
    }
    
    /// <summary>
    /// Fills the gauge completely whatever its level, then moves the banner to its start point and
    /// replays its first TweenPosition. HideComboEffect uses the second one, so the object needs at
    /// least two, in that component order.
    /// </summary>
    public void ShowComboEffect()
    {
        mChainGaugeTime = InGameController.kMaxChainGaugeTime;

        mChainNumber.text = mCurrentChain.ToString();

        mComboEffect.transform.localPosition = new Vector3(600.0f, 200.0f, 1.0f);

        TweenPosition[] tweenPositionArr = mComboEffect.GetComponents<TweenPosition>();
        tweenPositionArr[0].ResetToBeginning();
        tweenPositionArr[0].PlayForward();
    }

    public void FacebookButton()
    {
        SocialMediaManager.GetInstance().OpenFacebookURL();
    }

    public void TwitterButton()
    {
        SocialMediaManager.GetInstance().ShowTwitterInterface();
    }
    
    /// <summary>
    /// Converts the chain into points at 100 per link, e.g. a chain of 5 gives 500, then plays the
    /// second banner tween and resets the chain to zero.
    /// </summary>
    public void HideComboEffect()
    {
        UpdatePoints(mCurrentChain * 100);
        TweenPosition[] tweenPositionArr = mComboEffect.GetComponents<TweenPosition>();
        tweenPositionArr[1].ResetToBeginning();
        tweenPositionArr[1].PlayForward();

        mCurrentChain = 0;
    }

    /// <summary>
    /// The inventory holds one entry per attack type. Adding an existing type raises its count up
    /// to 5, and further adds are ignored. A new type creates an item from the prefab, and its
    /// starting count comes from the prefab. The grid is re-laid out in every case.
    /// </summary>
    public void AddItem(AttackType inAttackType)
    {
        int existingIndex = -1;
        for(int i = 0; i < mItems.Count;++i)
        {
            if(mItems[i].attackType == inAttackType)
            {
                existingIndex = i;
                break;  
            }
        }
        if(existingIndex > -1)
        {
            if(mItems[existingIndex].GetComponent<Item>().count < 5)
            {
                mItems[existingIndex].GetComponent<Item>().count++;
                mItems[existingIndex].GetComponent<Item>().UpdateCount();
            }
        }
        else
        {
            GameObject newItem = Instantiate(mItemPrefab) as GameObject;
            newItem.transform.parent = mInventoryContainer.transform;
            // Changing transform.parent keeps the world scale, so the local scale is reset to 1 to
            // match the grid.
            newItem.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);  
            
            Item itemScript = newItem.GetComponent<Item>();
            itemScript.attackType = inAttackType;
            itemScript.UpdateCount();

            mItems.Add(itemScript);
        }

        UpdateItems();
    }

    /// <summary>
    /// Stores the index of the selected item and deselects the item that was selected before,
    /// unless it is the same item. If the item is not in the list, the old index stays but that
    /// item is still deselected.
    /// </summary>
    public void OnSelectItem(Item inSelectedItem)
    {
        int oldIndex = mSelectedItemIndex;
        for(int i = 0; i < mItems.Count;++i)
        {
            if(mItems[i] == inSelectedItem)
            {
                mSelectedItemIndex = i;
            }
            else if(i == oldIndex)
            {
                // Deselect it
                mItems[i].DeselectItem(true);
            }
        }
    }

    public void UpdateItems()
    {
        mInventoryContainer.GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// Removes the first matching entry, detaches the object and destroys it. Destroy is deferred
    /// to the end of the frame, so detaching first keeps the dying object out of the grid's
    /// Reposition.
    /// </summary>
    public void ItemExpended(Item inItem)
    {
        for(int i = 0; i < mItems.Count;++i)
        {
            if(mItems[i] == inItem)
            {
                mItems.RemoveAt(i);
                break;
            }
        }
        
        inItem.gameObject.transform.parent = null;
        Destroy(inItem.gameObject);

        UpdateItems();
    }

    /// <summary>
    /// Ignored during the intro. It pauses the game and plays the open tween (index 0) after
    /// disabling the close tween (index 1), so the two don't fight over the frame.
    /// </summary>
    public void OpenMenu()
    {
        if(!mbFinishedStart)
        {
            return;
        }
        paused = true;
        mMenuGroup.SetActive(true);

        GameObject frame = mMenuGroup.transform.Find("MovementFrame").gameObject;
        frame.GetComponents<TweenPosition>()[1].enabled = false;
        frame.GetComponents<TweenPosition>()[0].ResetToBeginning();
        frame.GetComponents<TweenPosition>()[0].PlayForward();
    }

    /// <summary>
    /// Only starts the close tween; the game stays paused and the menu stays visible until
    /// FinishCloseMenu runs.
    /// </summary>
    public void CloseMenu()
    {
        GameObject frame = mMenuGroup.transform.Find("MovementFrame").gameObject;
        frame.GetComponents<TweenPosition>()[0].enabled = false;
        frame.GetComponents<TweenPosition>()[1].ResetToBeginning();
        frame.GetComponents<TweenPosition>()[1].PlayForward();
    }

    public void FinishCloseMenu()
    {
        paused = false;
        mMenuGroup.SetActive(false);
    }

    /// <summary>
    /// Duplicates are skipped, so an object hit several times in one stroke counts once toward the
    /// combo size.
    /// </summary>
    public void AddSlashedEnemy(GameObject inEnemy)
    {
        // Add only if it is uniqe
        if(!mSlashedEnemies.Contains(inEnemy))
        {
            mSlashedEnemies.Add(inEnemy);
        }
    }

    /// <summary>
    /// The combo size is the number of unique objects hit, field items included, counted before
    /// destroyed entries are skipped. Sizes above 1 update the best-combo records and the combo
    /// tally. Each surviving object is told the slash finished. Then, for 2 or more hits, the chain
    /// is fed and a "Combo N" popup lives for one second. The list and both heroes' colliders are
    /// reset at the end.
    /// </summary>
    public void FinishSlash()
    {
        // finish each enemy
        int comboCount = mSlashedEnemies.Count;
        if(comboCount > 1)
        {
            if (score.highestCombo < comboCount)
            {
                score.highestCombo = comboCount;
            }

            if (ProfileManager.GetInstance().profile.highestCombo < comboCount)
            {
                ProfileManager.GetInstance().profile.highestCombo = comboCount;
            }
            score.combos++;
        }

        // Tracks the rightmost surviving object; below, only whether one exists is checked.
        GameObject enemyComboTarget = null;
        for(int i = 0; i < mSlashedEnemies.Count;++i)
        {
            if(mSlashedEnemies[i] != null)
            {
                if(mSlashedEnemies[i].GetComponent<Enemy>() != null)
                {
                    mSlashedEnemies[i].GetComponent<Enemy>().FinishedSlash();
                }
                else if(mSlashedEnemies[i].GetComponent<FieldItem>() != null)
                {
                    mSlashedEnemies[i].GetComponent<FieldItem>().FinishedSlash();
                }
                
                if(enemyComboTarget == null || mSlashedEnemies[i].transform.position.x > enemyComboTarget.transform.position.x)
                {
                    enemyComboTarget = mSlashedEnemies[i];
                }
            }
        }

        if(comboCount >= 2 && enemyComboTarget != null)
        {
            PlayComboEffect(comboCount);

            GameObject comboObj = Instantiate(mComboEffectPrefab) as GameObject;
            comboObj.transform.GetChild(0).GetComponent<UILabel>().text = "Combo " + comboCount.ToString();
            comboObj.transform.parent = GameObject.Find("UI Root").transform;
            comboObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            GameObject.Destroy(comboObj, 1.0f);
        }
        mSlashedEnemies.Clear();

        wan.GetComponent<Hero>().heroCollider.FinishSlash();
        nyan.GetComponent<Hero>().heroCollider.FinishSlash();
    }

    /// <summary>
    /// The steps run in this order: make sure an AudioController exists, default the difficulty to
    /// Medium and save it, count the play, copy the difficulty into the score, pause, restore
    /// health, add two starter items, start the intro, and set the City locale with backgrounds
    /// initialized immediately.
    /// </summary>
    void Start () {
        if (GameObject.Find("AudioController") == null)
        {
            var go = Instantiate(Resources.Load("AudioController")) as GameObject;
            go.name = "AudioController";
            AudioManager.GetInstance().SetVolumeFromPlayerPrefs();
        }

        if(!PlayerPrefs.HasKey("Difficulty"))
        {
            PlayerPrefs.SetInt("Difficulty", (int) Difficulty.Medium);
            PlayerPrefs.Save();
        }

        // Only changed in memory here; GameOver later writes the profile with SaveProfile.
        ProfileManager.GetInstance().profile.numPlays++;
        score.difficulty = PlayerPrefs.GetInt("Difficulty");

        paused = true;
        mMenuGroup.SetActive(false);
        mHealth = kStartingHealth;
        UpdateHealthUI();
        
        AddItem(AttackType.ZigZag);
        AddItem(AttackType.UpperSlash);

        PlayStartAnimation();  

        // Set Initial Environment

        gameTimeController.locale = Locale.City;

        BackgroundController[] backgroundArr = FindObjectsOfType<BackgroundController>();
        for(int i = 0; i < backgroundArr.Length;++i)
        {
            backgroundArr[i].InitializeEnvironmentImmediate();
        }
	}

    /// <summary>
    /// Applies the costumes stored in the profile, passing true for one hero and false for the
    /// other. FinishStart is called by name through Invoke after 2 seconds, so renaming that method
    /// silently stops the game from ever starting.
    /// </summary>
    void PlayStartAnimation()
    {
        AudioController.PlayMusic("InGame");
        Costume currentWanCostume = ProfileManager.GetInstance().GetCostumeForID(ProfileManager.GetInstance().profile.wanCostume);
        Costume currentNyanCostume = ProfileManager.GetInstance().GetCostumeForID(ProfileManager.GetInstance().profile.nyanCostume);

        wan.InitializeCostume(currentWanCostume, true);
        nyan.InitializeCostume(currentNyanCostume, false);

        mWan.PlayStartAnimation();
        mNyan.PlayStartAnimation();

        Invoke("FinishStart", 2.0f);
    }

    /// <summary>
    /// On the first play, the tutorial flag is set and the tutorial opens while the game stays
    /// paused; on later plays the game simply unpauses.
    /// </summary>
    void FinishStart()
    {
        mbFinishedStart = true;

        if((ProfileManager.GetInstance().profile.tutorialFlags & TutorialFlags.InGameTutorial) == 0)
        {
            ProfileManager.GetInstance().profile.tutorialFlags |= TutorialFlags.InGameTutorial;
            mTutorial.SetActive(true);
        }
        else
        {
            paused = false;
        }
    }

    /// <summary>
    /// Refused once health is already 8 or more; otherwise the full amount is added, so 7 plus 2
    /// gives 9.
    /// </summary>
    public void AddHealth(int inHealth)
    {
        if(mHealth >= (kStartingHealth * 2))
            return;

        mHealth += inHealth;
        UpdateHealthUI();
    }

    /// <summary>
    /// Adds the points and refreshes the label. At 50000 points, a costume is unlocked once. The
    /// first time the score passes the first stored high score, a popup is shown for 3 seconds.
    /// </summary>
    public void UpdatePoints(int inPoints)
    {
        mScore.points += inPoints;
        UpdateLabels();
        
        if(score.points >= 50000 && !ProfileManager.GetInstance().profile.unlockedCostumes.Contains("COS_SCIFI"))
        {
            ProfileManager.GetInstance().profile.AddCostume("COS_SCIFI");
        }

        if(ProfileManager.GetInstance().profile.highScores.Count > 0 && score.points > ProfileManager.GetInstance().profile.highScores[0].points && !mbShownHighScoreEffect)
        {
            mbShownHighScoreEffect = true;
            GameObject newScore = Instantiate(mHighScoreEffect) as GameObject;

            newScore.transform.parent = GameObject.Find("UICamera").transform;
            newScore.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);          
        
            newScore.SetActive(true);

            GameObject.Destroy(newScore, 3.0f);
        }
    }
    
    public void ShowNewCostume()
    {
        GameObject newCostume = Instantiate(mNewCostumeEffect) as GameObject;

        newCostume.transform.parent = GameObject.Find("UICamera").transform;
        newCostume.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);          
    
        newCostume.SetActive(true);

        GameObject.Destroy(newCostume, 3.0f);
    }

    /// <summary>
    /// If either hero has the Defense costume, a hit lands only when the random roll is above 0.2,
    /// so about 80% of hits hurt. The flash, camera shake and sound play either way, and health of
    /// 0 or less ends the game.
    /// </summary>
    public void DealDamage(int inDamage)
    {
        AudioController.Play("EnemyHit");
        if(wan.costume.costumeAbility == CostumeAbility.Defense || nyan.costume.costumeAbility == CostumeAbility.Defense)
        {
            if(Random.Range(0.0f, 1.0f) > 0.2f)
            {
                mHealth -= inDamage;
            }
        }
        else
        {
            mHealth -= inDamage;    
        }
        UpdateHealthUI();

        TweenAlpha[] alphaArr = mDamageEffect.GetComponents<TweenAlpha>();
        alphaArr[0].ResetToBeginning();
        alphaArr[0].PlayForward();

        alphaArr[1].ResetToBeginning();
        alphaArr[1].PlayForward();

        iTween.ShakePosition(GameObject.Find("Main Camera"),
                             iTween.Hash("x", 0.5f, "y", 0.5f, "time", 0.5f));

        if(mHealth <= 0)
        {
            GameOver();
        }
    }

    /// <summary>
    /// Applies the difficulty multiplier (Easy 0.75, Hard 1.25) with truncation, so 1001 points on
    /// Easy become 750. It passes the distance to the world map through PlayerPrefs, adds it to the
    /// profile, and unlocks costumes at 5, 15, 25, 35 and 45 visited areas. It then saves, pauses
    /// and sets up the map transition.
    /// </summary>
    public void GameOver()
    {
        AudioController.PlayMusic("GameOver");

        // Multiply score
        float pointsMultiplier = 1.0f;
        if(score.difficulty == (int)Difficulty.Easy)
        {
            pointsMultiplier = 0.75f;
        }
        else if(score.difficulty == (int)Difficulty.Hard)
        {
            pointsMultiplier = 1.25f;
        }

        score.points = (int)(score.points * pointsMultiplier);

        PlayerPrefs.SetFloat("kmChange", kmTravelled);
        PlayerPrefs.SetInt("worldMapSet", 1);
        
        ProfileManager profileManager = ProfileManager.GetInstance();
        profileManager.profile.kmTravelled += kmTravelled;

        // Unlock the costumes
        int numAreas = profileManager.profile.GetNumVisitedAreas();
        if(numAreas >= 5 && !profileManager.profile.unlockedCostumes.Contains("COS_NINJA"))
        {
            profileManager.profile.AddCostume("COS_NINJA");
        }

        if(numAreas >= 15 && !profileManager.profile.unlockedCostumes.Contains("COS_MATSURI"))
        {
            profileManager.profile.AddCostume("COS_MATSURI");
        }

        if(numAreas >= 25 && !profileManager.profile.unlockedCostumes.Contains("COS_ARMY"))
        {
            profileManager.profile.AddCostume("COS_ARMY");
        }

        if(numAreas >= 35 && !profileManager.profile.unlockedCostumes.Contains("COS_MECH"))
        {
            profileManager.profile.AddCostume("COS_MECH");
        }

        if(numAreas >= 45 && !profileManager.profile.unlockedCostumes.Contains("COS_EDO"))
        {
            profileManager.profile.AddCostume("COS_EDO");
        }
        profileManager.SaveProfile();

        paused = true;

        ShowMapTransition();
    }

    /// <summary>
    /// Activates the transition and replaces its finish callbacks with ShowMapScreen; unlike
    /// ShowGameOverTransition, it does not restart the tweens here.
    /// </summary>
    public void ShowMapTransition()
    {
        mGameOverTransition.SetActive(true);

        GameObject transitionGroup = mGameOverTransition.transform.Find("GameOverTransitionRoot").Find("GameOverTransition").gameObject;

        transitionGroup.GetComponent<TweenPosition>().onFinished.Clear();

        // EventDelegate calls the method by name, so the string must match ShowMapScreen exactly.
        EventDelegate mapScreenDelegate = new EventDelegate(this, "ShowMapScreen");
        transitionGroup.GetComponent<TweenPosition>().onFinished.Add(mapScreenDelegate);
    }

    // Callback
    public void ShowMapScreen()
    {
        // The additive load keeps this scene loaded under the world map.
        Application.LoadLevelAdditive("WorldMap");
    }

    /// <summary>
    /// Works like ShowMapTransition but ends in ShowGameOverScreen and replays both tweens from the
    /// start; the callback goes on the first TweenPosition only.
    /// </summary>
    public void ShowGameOverTransition()
    {
        mGameOverTransition.SetActive(true);
        
        GameObject transitionGroup = mGameOverTransition.transform.Find("GameOverTransitionRoot").Find("GameOverTransition").gameObject;

        transitionGroup.GetComponent<TweenPosition>().onFinished.Clear();

        EventDelegate gameOverDelegate = new EventDelegate(this, "ShowGameOverScreen");
        transitionGroup.GetComponent<TweenPosition>().onFinished.Add(gameOverDelegate);

        transitionGroup.GetComponents<TweenPosition>()[0].ResetToBeginning();
        transitionGroup.GetComponents<TweenPosition>()[1].ResetToBeginning();

        transitionGroup.GetComponents<TweenPosition>()[0].PlayForward();
        transitionGroup.GetComponents<TweenPosition>()[1].PlayForward();
    }

    public void ShowGameOverScreen()
    {
        // Expects the additively loaded WorldMap to be present; if none is found, reading
        // .gameObject on null throws.
        Destroy(FindObjectOfType<WorldMap>().gameObject);
        
        mGameOverGroup.SetActive(true);

        mGameOverCurtain.spriteName = "scene_change_left02";
    }

    /// <summary>
    /// Reloading the scene rebuilds every field of the session from scratch.
    /// </summary>
    public void ResetGame()
    {
        Application.LoadLevel("MainGame");
    }

    /// <summary>
    /// Hides every heart, then shows one per health point: points 1 to 4 go to the top grid and the
    /// rest go to the bottom grid starting at child 0. For example, health 6 shows top 0 to 3 and
    /// bottom 0 to 1, and zero or negative health shows none.
    /// </summary>
    public void UpdateHealthUI()
    {
        // Hide all hearts
        for(int i = (mHeartsGrid.transform.childCount - 1); i >= 0;--i)
        {
            mHeartsGrid.transform.GetChild(i).gameObject.SetActive(false);
        }

        for(int i = (mHeartsGridBottom.transform.childCount - 1); i >= 0;--i)
        {
            mHeartsGridBottom.transform.GetChild(i).gameObject.SetActive(false);
        }

        for(int i = (mHealth - 1); i >= 0;--i)
        {
            if(i > 3)
            {
                mHeartsGridBottom.transform.GetChild(i-kStartingHealth).gameObject.SetActive(true);   
            }
            else
            {
                mHeartsGrid.transform.GetChild(i).gameObject.SetActive(true);
            }

        }
    }
    
    
    public void UpdateLabels()
    {
        mPointsText.text = mScore.points.ToString();
    }

    /// <summary>
    /// Skips spawning when 4 or more field items already exist; passing true bypasses that cap, as
    /// combo-item costumes do.
    /// </summary>
    public void SpawnFieldItem(bool inbForce = false)
    {
        if(FindObjectsOfType<FieldItem>().Length > 3 && !inbForce)
            return;

        GameObject newFieldItem = Instantiate(mFieldItemPrefab) as GameObject;
        newFieldItem.transform.parent = this.transform;
    }

    /// <summary>
    /// The elite flag lasts for one spawn: the next enemy gets it, the flag is cleared, and an
    /// elite banner shows for 3 seconds.
    /// </summary>
    public void SpawnEnemy(Spawner inSpawner)
    {
        GameObject newEnemy = Instantiate(mEnemyPrefab) as GameObject;
        newEnemy.transform.parent = this.transform;

        newEnemy.GetComponent<Enemy>().InitializeEnemy(inSpawner, mbSpawnElite); 

        if(mbSpawnElite)
        {
            mbSpawnElite = false;
            GameObject eliteObj = Instantiate(mElitePrefab) as GameObject;

            eliteObj.transform.parent = GameObject.Find("UICamera").transform;
            eliteObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);          
        
            eliteObj.SetActive(true);

            GameObject.Destroy(eliteObj, 3.0f);
        }
    }


    /// <summary>
    /// Only the first touch is read. When a touch begins on a hero that isn't moving, that hero
    /// gets the selected item and starts a drag. When the touch ends, the clamped point is checked
    /// with AllowMovement and either cancelled or committed. Both heroes move together only once
    /// each has a committed target. Other touch phases update the drag target.
    /// </summary>
    void Update () {
        if(mbPaused || !mbFinishedStart)
        {
            return;
        }
        if(!mbDragging)
        {
            // Mobile touch control
            if(Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
            {
                // ScreenToWorldPoint returns a Vector3, and assigning it to a Vector2 drops z; a
                // raycast with zero direction tests only that point.
                Vector2 touchPosition = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
                RaycastHit2D hit = Physics2D.Raycast(touchPosition, Vector2.zero);

                if(hit.collider != null)
                {
                    Hero hero = hit.collider.gameObject.GetComponent<Hero>();
                    if(hero != null)
                    {
                        if(!hero.moving)
                        {
                            if(mSelectedItemIndex >= 0)
                            {
                                hero.selectedItem = mItems[mSelectedItemIndex];
                                mItems[mSelectedItemIndex].ActivateCharacterIcon(hero == mWan);
                            }
                            mbDragging = true;
                            mDraggingObject = hit.collider.gameObject;
                        }
                    }
                }
            }
        }
        else
        {
            // Check for drag or touchup
            if(Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                // Finish drag
                Vector3 touchPosition = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);

                // Cleared before validation, so a cancelled drag also ends the drag state.
                mbDragging = false;
                Hero heroScript = mDraggingObject.GetComponent<Hero>();
                if(touchPosition.y > kUpperBounds)
                    touchPosition.y = kUpperBounds;
                else if(touchPosition.y < kLowerBounds)
                    touchPosition.y = kLowerBounds;
				if(touchPosition.x > kRightBounds)
					touchPosition.x = kRightBounds;
				else if(touchPosition.x < kLeftBounds)
					touchPosition.x = kLeftBounds;

                heroScript.nextPosition = touchPosition;

                // Check for valid movement
                if(!heroScript.AllowMovement())
                {
                    heroScript.CancelDrag();
                    return;
                }
                

                heroScript.FinishDrag();
                // The item handed to the hero when the touch began stays with it; only the
                // inventory selection is cleared.
                mSelectedItemIndex = -1;

                heroScript.nextPosition = touchPosition;
                heroScript.readyToMove = true;

                // A single commit only readies one hero, so movement waits until the other hero
                // has been dragged too.
                if(wan.readyToMove && nyan.readyToMove)
                {
                    mWan.Move();
                    mNyan.Move();
                }
            }
            else if(Input.touchCount > 0)
            {
                // update position
                Vector3 touchPosition = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);

                if(touchPosition.y > kUpperBounds)
                    touchPosition.y = kUpperBounds;
                else if(touchPosition.y < kLowerBounds)
                    touchPosition.y = kLowerBounds;
				if(touchPosition.x > kRightBounds)
					touchPosition.x = kRightBounds;
				else if(touchPosition.x < kLeftBounds)
					touchPosition.x = kLeftBounds;

                Hero heroScript = mDraggingObject.GetComponent<Hero>();
                heroScript.nextPosition = touchPosition;
                heroScript.UpdateDrag();
            }
        }

    }

    /// <summary>
    /// Inside FixedUpdate, Time.deltaTime gives the fixed step. Points come at 2 per second and
    /// distance at 0.25 per second. The gauge drains 1/span per second, with span 2 doubled for
    /// each ChainGauge hero and the drain halved by FastChain, so a full gauge of 7 lasts 14 s with
    /// no abilities.
    /// </summary>
    void FixedUpdate()
    {
        if(mbPaused || !mbFinishedStart)
        {
            return;
        }
        mMovePointTime -= Time.deltaTime;

        if(mMovePointTime <= 0.0f)
        {
            mMovePointTime = kMaxMovePoint;
            UpdatePoints(1);
        }
        mElapsedTime += Time.deltaTime;
        kmTravelled += Time.deltaTime / 4;

        if(mChainGaugeTime > 0.0f)
        {
            float kChainDrainSpan = 2.0f;
            if(wan.costume.costumeAbility == CostumeAbility.ChainGauge)
            {
                kChainDrainSpan *= 2.0f;
            }

            if(nyan.costume.costumeAbility == CostumeAbility.ChainGauge)
            {
                kChainDrainSpan *= 2.0f;
            }

            float fDrainSpeedIncrease = Time.deltaTime/kChainDrainSpan;

            if(wan.costume.costumeAbility == CostumeAbility.FastChain || nyan.costume.costumeAbility == CostumeAbility.FastChain)
            {
                fDrainSpeedIncrease /= 2.0f;
            }

            mChainGaugeTime -= fDrainSpeedIncrease;
            float sliderValue = mChainGaugeTime / InGameController.kMaxChainGaugeTime;

            if(sliderValue < 0.0f)
            {
                sliderValue = 0.0f;
            }
            mChainGauge.value = sliderValue;

            if(mChainGaugeTime <= 0.0f)
            {
                HideComboEffect();
            }
        }
        else if(mCurrentChain > 0)
        {
            HideComboEffect();
        }

        // Iterating backwards lets RemoveAt drop finished spawners without skipping the next one;
        // a false return from Update marks a spawner as finished.
        for(int i = (mSpawnerList.Count - 1); i >= 0;--i)
        {
            if(!mSpawnerList[i].Update(Time.deltaTime))
            {
                score.encounteredSpawners++;
                mSpawnerList.RemoveAt(i);
            }
        }
        mSpawnerList.TrimExcess();
        mCreateEnemyDelay -= Time.deltaTime;
        // The drop chance is 1.5% plus 0.5% per chain link, so a chain of 10 gives 6.5%. The spawn
        // count uses the integer Random.Range, whose upper bound is exclusive, hence the +1 to
        // include maxSpawns.
        if(mCreateEnemyDelay <= 0.0f)
        {
            // Spawn drops
            float kDropRate = mCurrentChain * 0.005f;
            if(Random.Range(0.0f, 1.0f) <= 0.015f + kDropRate)
            {
                SpawnFieldItem();
            }

            // Create new spawners
            Spawner newSpawner = new Spawner();
            EnemyArchetype newArchetype = EnemyManager.GetInstance().GetRandomCurrentMonster();
            newSpawner.monsterID = newArchetype.uid;
            newSpawner.numMonstersToSpawn = Random.Range(newArchetype.minSpawns, newArchetype.maxSpawns + 1);
            newSpawner.monsterSpawnDelayBetweenSpawns = newArchetype.spawnTime;

            // Speed Increase Hack
            float kSpeedModifierTime = 1000.0f;
            float kSpeedMultiplier = 0.6f;

            // Easy lowers the time scale to 750 and Hard raises it to 1150 (Medium 1000), so the
            // ramp grows fastest on Easy while its 0.4 multiplier keeps speeds lower. Example:
            // Medium at 500 s gives a modifier of 1.5, so a rolled speed of 4 becomes 4 × 1.5 ×
            // 0.6 = 3.6.
            if(score.difficulty == (int)Difficulty.Easy)
            {
                kSpeedModifierTime *= 0.75f;
                kSpeedMultiplier = 0.4f;
            }
            else if(score.difficulty == (int)Difficulty.Hard)
            {
                kSpeedModifierTime *= 1.15f;
                kSpeedMultiplier = 0.8f;
            }

            float fTimeModifier = 1.0f + (mElapsedTime / kSpeedModifierTime);
            float fSpeed = Random.Range(newArchetype.minimumSpeed, newArchetype.maximumSpeed) * fTimeModifier;
            fSpeed *= kSpeedMultiplier;
            newSpawner.speed = fSpeed;
            // Enemies enter at x 5, with a random height between -4 and 4.
            newSpawner.startingPosition = new Vector3(5.0f, Random.Range(-4.0f, 4.0f), 0.0f);

            mSpawnerList.Add(newSpawner);
           
            // Spawn Speed Hack
            float spawnMinTime = 2.0f * (1.0f / fTimeModifier);
            float spawnMaxTime = 6.0f * (1.0f / fTimeModifier);

            if(spawnMinTime < 1.0f)
            {
                spawnMinTime = 1.0f;
            }
            if(spawnMaxTime < 3.0f)
            {
                spawnMaxTime = 3.0f;
            }
            
            mCreateEnemyDelay = Random.Range(spawnMinTime, spawnMaxTime);
        }
    }

    public void ExitConfirmation()
    { 
        Application.LoadLevel("TitleScreen");
    }

    public void CloseExitConfirmation()
    {
        mQuitConfirmationGroup.SetActive(false);
    }

    public void ExitButton()
    {
        mQuitConfirmationGroup.SetActive(true);
    }

    /// <summary>
    /// Any hero other than nyan, including null, gets nyan back.
    /// </summary>
    public Hero GetOtherHero(Hero inHero)
    {
        if(inHero == mNyan)
        {
            return mWan;
        }
        else
        {
            return mNyan;
        }
    }
}
