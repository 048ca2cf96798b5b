/*
 * Drives one playable character through a drag-and-slash cycle. While the player drags, UpdateDrag
 * takes the attack type from the selected item, builds a path with GetCurrentPath, draws it on
 * five pooled vector lines and moves a ghost preview. Move consumes the item, sizes the attack
 * collider and tweens the hero along the same path. The tween's OnComplete calls PlayRotate, which
 * arcs the hero back to its home column; that arc's OnComplete calls FinishMove, which resets the
 * drag state and reports to InGameController. InitializeCostume must run before UpdateDrag or
 * Move, because both read the costume's ability.
 */
using UnityEngine;
using System.Collections.Generic;
using Vectrosity;

public class Hero : MonoBehaviour {

	/// <summary>
	/// Base side length of the square attack collider before the attack-type and costume
	/// multipliers in Move are applied.
	/// </summary>
	const float kDefaultSlashSize = 0.6f;
	/// <summary>
	/// Duration in seconds of both the slash tween and the return arc; InitializeCostume halves it
	/// for Speed and doubles it for SlowPower, and each call multiplies the current value again.
	/// </summary>
	float kMoveTime = 0.2f;
    /// <summary>
    /// Drawn path width; Start scales it by Screen.width / 640, so a 1280-pixel-wide screen gives
    /// 75 × 2 = 150.
    /// </summary>
    float kLineSize = 75.0f;

	/// <summary>
	/// True from Move until PlayRotate; HeroCollider slashes only while this is set.
	/// </summary>
	bool mbMoving = false;
	bool mbReadyToMove = false;

	Vector3 mNextPosition = Vector3.zero;
    /// <summary>
    /// Home column, recorded in PlayStartAnimation; the return arc and the ghost preview both land
    /// on this x.
    /// </summary>
    float mInitialXPosition = 0.0f;
	/// <summary>
	/// Captured at the start of Move and handed to Enemy.Slash and FieldItem.Slash by HeroCollider.
	/// </summary>
	Vector3 mLastPosition = Vector3.zero;
	AttackType mAttackType = AttackType.Line;


	[SerializeField] Sprite mReadySprite;
	[SerializeField] Sprite mRunSprite;
	[SerializeField] Sprite mAttackSprite;

	[SerializeField] GameObject mAttackCollider;
	[SerializeField] GameObject mGhost;

	[SerializeField] LineRenderer mMovementLinePrefab;

	Item mSelectedItem = null;

	bool mbRenderMovementLine = false;

	[SerializeField] TweenRotation mRotationTween;
    [SerializeField] Light mLight;

    [SerializeField] Material mLineMaterial;
    [SerializeField] Material mLineFill;

    Costume mCostume = null;

    List<SpriteSlicer2DSliceInfo> m_SlicedSpriteInfo = new List<SpriteSlicer2DSliceInfo>();

    /// <summary>
    /// Two placeholder points shared by all pooled lines until UpdateDrag assigns their real
    /// segments.
    /// </summary>
    Vector3[] newLineArray = null;
    /// <summary>
    /// Five pooled segments; index 0 uses mLineMaterial and the rest use mLineFill. A path has at
    /// most five points, so at most four segments are active at once.
    /// </summary>
    List<VectorLine> mVectorLines = new List<VectorLine>();

    /// <summary>
    /// Remembered so PlayTrigger can clear it before setting the next one; it starts empty, so the
    /// first reset targets an empty name.
    /// </summary>
    string mLastTrigger = string.Empty;

    /// <summary>
    /// Set when PlayRotate shifts this hero off the other hero's landing height; cleared on the
    /// other hero when this one lands without a conflict.
    /// </summary>
    public bool mbMoved = false;

    /// <summary>
    /// Every listed type maps to its own name; Line and any unlisted value fall through to
    /// "LargeLine".
    /// </summary>
    public static string GetNameForAttackType(AttackType inAttackType)
    {
        switch (inAttackType)
        {
            case AttackType.LargeLine:
                return "LargeLine";
            case AttackType.ZigZag:
                return "ZigZag";
            case AttackType.Cross:
                return "Cross";
            case AttackType.Bomber:
                return "Bomber";
            case AttackType.TripleSlash:
                return "TripleSlash";
            case AttackType.TSlash:
                return "TSlash";
            case AttackType.StarSlash:
                return "StarSlash";
            case AttackType.BoxSlash:
                return "BoxSlash";
            case AttackType.UpperSlash:
                return "UpperSlash";
            case AttackType.TetraSlash:
                return "TetraSlash";
            default:
                return "LargeLine";
        }
    }

    /// <summary>
    /// Matching is exact and case-sensitive, and any unmatched name yields LargeLine. A null name
    /// throws, since Equals is called on it. Every name produced by GetNameForAttackType converts
    /// back to its type, except the one produced for Line.
    /// </summary>
    public static AttackType GetAttackTypeForName(string inName)
    {
        if (inName.Equals("LargeLine"))
        {
            return AttackType.LargeLine;
        }
        else if (inName.Equals("ZigZag"))
        {
            return AttackType.ZigZag;
        }
        else if (inName.Equals("StarSlash"))
        {
            return AttackType.StarSlash;
        }
        else if (inName.Equals("BoxSlash"))
        {
            return AttackType.BoxSlash;
        }
        else if (inName.Equals("UpperSlash"))
        {
            return AttackType.UpperSlash;
        }
        else if (inName.Equals("TetraSlash"))
        {
            return AttackType.TetraSlash;
        }
        else if (inName.Equals("Bomber"))
        {
            return AttackType.Bomber;
        }
        else if (inName.Equals("TSlash"))
        {
            return AttackType.TSlash;
        }
        else if (inName.Equals("TripleSlash"))
        {
            return AttackType.TripleSlash;
        }
        else if (inName.Equals("Cross"))
        {
            return AttackType.Cross;
        }

        return AttackType.LargeLine;
    }

	public Vector3 lastPosition
	{
		get { return mLastPosition; }
	}

	public bool moving
	{
		get { return mbMoving; }
		set { mbMoving = value; }
	}
	
	public Vector3 nextPosition
	{
		get { return mNextPosition; }
		set { mNextPosition = value; }
	}
	
	public bool readyToMove
	{
		get { return mbReadyToMove; }
		set { mbReadyToMove = value; }
	}

	public Item selectedItem
	{
		get { return mSelectedItem; }
		set { mSelectedItem = value; }
	}
	

	public AttackType attackType
	{
		get { return mAttackType; }
		set { mAttackType = value; }
	}

	public HeroCollider heroCollider
	{
		// The component is looked up again on every access rather than cached.
		get { return mAttackCollider.GetComponent<HeroCollider>(); }
	}

    public Costume costume
    {
        get { return mCostume; }
    }

    public void InitializeCostume(Costume inCostume, bool inbIsWan)
    {
        mCostume = inCostume;

        // Controllers are cached under a prefix chosen by the flag plus the costume UID, for
        // example WAN_ followed by the UID when inbIsWan is true.
        string animationName = "WAN_" + mCostume.UID;

        if(!inbIsWan)
        {
            animationName = "NYAN_" + mCostume.UID;
        }

        GetComponent<Animator>().runtimeAnimatorController = AnimationCacheManager.GetInstance().GetAnimationController(animationName);
        PlayTrigger("Wait");

        // Advancing the animator by five seconds lets the Wait state apply its sprite immediately,
        // so the ghost copies that sprite on the next step rather than a stale one.
        GetComponent<Animator>().Update(5);

        // Create a clone for ghost version
        mGhost.GetComponent<SpriteRenderer>().sprite = GetComponent<SpriteRenderer>().sprite;

        if (mCostume.costumeAbility == CostumeAbility.ExtraHealth)
        {
            // +2 health
            InGameController.GetInstance().AddHealth(2);
        }
        else if (mCostume.costumeAbility == CostumeAbility.Speed)
        {
            kMoveTime /= 2.0f;
        }
        else if (mCostume.costumeAbility == CostumeAbility.SlowPower)
        {
            kMoveTime *= 2.0f;
        }
    }

    /// <summary>
    /// Entrance jump: the current x becomes the home column, the hero is moved to x = -4.5, and it
    /// arcs back over one second. If home is x = 2, the offset is 6.5, so the path x values are
    /// -4.5, -2.875, -1.25, 0.375 and 2, peaking 2 units up.
    /// </summary>
    public void PlayStartAnimation()
    {
        AudioController.Play("Jump");

        GetComponent<Animator>().enabled = true;

        PlayTrigger("Flip");

        // This must be read before the position is overwritten below; otherwise the home column
        // would become -4.5.
        mInitialXPosition = transform.position.x;

        // Requires at least two TweenRotation components on this object, because the second one is
        // used.
        GetComponents<TweenRotation>()[1].enabled = true;
        GetComponents<TweenRotation>()[1].PlayForward();
        Vector3 newPosition = transform.position;
        newPosition.x = -4.5f;
        transform.position = newPosition;

        Vector3[] path = new Vector3[5];
        path[0] = transform.position;
        path[1] = new Vector3(mInitialXPosition - (mInitialXPosition - transform.position.x) * 0.75f, transform.position.y + 1.0f, 0.0f);
        path[2] = new Vector3(mInitialXPosition - (mInitialXPosition - transform.position.x) * 0.5f, transform.position.y + 2.0f, 0.0f);
        path[3] = new Vector3(mInitialXPosition - (mInitialXPosition - transform.position.x) * 0.25f, transform.position.y + 1.0f, 0.0f);
        path[4] = new Vector3(mInitialXPosition, transform.position.y, 0.0f);
        iTween.MoveTo(gameObject, iTween.Hash("path", path,
                                              "time", 1.0f,
                                              "easeType", iTween.EaseType.linear,
                                              "ignoretimescale", false,
                                              "OnComplete", "FinishStartAnimation"));

    }

    /// <summary>
    /// Called by name from the entrance tween's OnComplete, so renaming it breaks that callback.
    /// </summary>
    public void FinishStartAnimation()
    {

        PlayTrigger("Slash");

        AudioController.Play("Sword");

        Invoke("PlayWait", 0.5f);
    }

    void PlayWait()
    {
        PlayTrigger("Wait");
    }

    /// <summary>
    /// The previous trigger is reset first, so an unconsumed trigger cannot fire a transition
    /// later.
    /// </summary>
    public void PlayTrigger(string inTrigger)
    {
        GetComponent<Animator>().ResetTrigger(mLastTrigger);
        mLastTrigger = inTrigger;
        GetComponent<Animator>().SetTrigger(mLastTrigger);
    }

    /// <summary>
    /// Pausing freezes every iTween on this object and disables the Animator; resuming re-enables
    /// it. In both directions the Run trigger is set when the hero is not mid-slash or the game
    /// reports death.
    /// </summary>
    public void Pause(bool inbPause)
    {
        iTween[] animations = GetComponents<iTween>();
        for(int i = 0; i < animations.Length; i++)
        {
            animations[i].isPaused = inbPause;
        }

        if (!mbMoving || InGameController.GetInstance().IsDead())
        {
            PlayTrigger("Run");
        }

        GetComponent<Animator>().enabled = !inbPause;

        
    }



    // Use this for initialization
	void Start () 
	{
        // This scaling runs once per Start, so it applies exactly once to the serialized width.
        kLineSize = ((float)Screen.width / 640.0f) * kLineSize;
        
        // These are global iTween defaults, so they also affect tweens started by other objects.
        iTween.Defaults.easeType = iTween.EaseType.linear;
        iTween.Defaults.useRealTime = false;

        // The attack trigger stays off until Move, so resting contact never slashes.
        mAttackCollider.collider2D.enabled = false;

        newLineArray = new Vector3[2];
        newLineArray[0] = new Vector3(200,200,0);
        newLineArray[1] = new Vector3(200,200,0);

        // Vector lines are drawn through the camera found by that name; if no object has that
        // name, this line throws.
        VectorLine.SetCamera3D(GameObject.Find("Main Camera").GetComponent<Camera>());

        for (int i = 0; i < 5; i++)
        {
            VectorLine newVectorLine = VectorLine.SetLine3D(Color.white, newLineArray);
            newVectorLine.drawTransform = mMovementLinePrefab.transform;
            newVectorLine.SetWidth(kLineSize, 0);
            newVectorLine.joins = Joins.Weld;

            if (i == 0)
            {
                newVectorLine.material = mLineMaterial;
            }
            else
            {
                newVectorLine.material = mLineFill;
            }

            newVectorLine.active = false;
            mVectorLines.Add(newVectorLine);
        }
	}
	/// <summary>
	/// Light intensity follows the time modifier: a modifier of 0.25 gives (1 − 0.25) × 0.8 = 0.6.
	/// The update is skipped while health is zero or below, or while the game is paused.
	/// </summary>
	private void Update () 
	{
		if(InGameController.GetInstance().health <= 0 || InGameController.GetInstance().paused )
		{
			return;
		}
        mLight.intensity = (1.0f - InGameController.GetInstance().gameTimeController.mTimeModifier) * 0.8f;
        
	}
	

	/// <summary>
	/// Runs as the slash tween's OnComplete. Disabling the trigger and clearing mbMoving first ends
	/// slashing before the return arc.
	/// </summary>
	private void PlayRotate() 
	{
		mAttackCollider.collider2D.enabled = false;
		mbMoving = false;

		Vector3[] path = new Vector3[ 5 ];

        Hero otherHero = InGameController.GetInstance().GetOtherHero(this);
        Vector3 targetPosition = new Vector3(mInitialXPosition, transform.position.y);
        Vector3 otherTargetPosition = new Vector3(mInitialXPosition, otherHero.nextPosition.y);
        Vector3 finalPosition = targetPosition;
        // If the other hero's landing spot is within 1.6 units and that hero has not already
        // yielded, this hero yields. It lands 1.6 above the other hero when that stays below y =
        // 4, otherwise 1.6 below. For example, the other hero at y = 3.0 gives 4.6, which is not
        // below 4, so this hero lands at 1.4.
        if (Vector3.Distance(targetPosition, otherTargetPosition) < 1.6f && !otherHero.mbMoved)
        {
            finalPosition = otherTargetPosition;

            if (finalPosition.y + 1.6f < 4.0f)
            {
                finalPosition.y += 1.6f;
            }
            else
            {
                finalPosition.y -= 1.6f;
            }

            mbMoved = true;
        }
        else
        {
            otherHero.mbMoved = false;
        }
        


		path[0] = transform.position;
        // The arc reuses the entrance shape, 1, 2 and 1 units above the landing height, at 75, 50
        // and 25 percent of the way to the home column.
        path[1] = new Vector3(mInitialXPosition - (mInitialXPosition - transform.position.x) * 0.75f, finalPosition.y + 1.0f, 0.0f);
        path[2] = new Vector3(mInitialXPosition - (mInitialXPosition - transform.position.x) * 0.5f, finalPosition.y + 2.0f, 0.0f);
        path[3] = new Vector3(mInitialXPosition - (mInitialXPosition - transform.position.x) * 0.25f, finalPosition.y + 1.0f, 0.0f);
        path[4] = new Vector3(mInitialXPosition, finalPosition.y, 0.0f);

		

		// The 0.3-second delay holds the hero in place while the Flip trigger, invoked at 0.25
		// seconds, starts just before the arc.
		iTween.MoveTo( gameObject, iTween.Hash("path", path, 
		                                       "time", kMoveTime,
											   "easeType", iTween.EaseType.linear,
		                                       "OnComplete", "FinishMove",
                                               "delay", 0.3f));
		Invoke( "PlayFlip", 0.25f );
	}

	void PlayFlip()
    {
        PlayTrigger("Flip");
        AudioController.Play("flipjump");

	}

	void PlayRun()
    {
        PlayTrigger("Run");
	}

	/// <summary>
	/// Runs as the return arc's OnComplete. It clears the drag state and hides every segment so the
	/// next drag starts fresh, then tells InGameController the slash is over.
	/// </summary>
	private void FinishMove()
    {
        Invoke( "PlayRun", 0.25f );

		mAttackType = AttackType.Line;
		mbReadyToMove = false;
		mbRenderMovementLine = false;

        for(int i = 0; i < mVectorLines.Count; i++)
        {
            mVectorLines[i].active = false;
        }

        AudioController.Play("flipland");

		InGameController.GetInstance().FinishSlash();

	}

	private void ShowMovementLine()
	{
		mbRenderMovementLine = true;
	}

	public void CancelDrag()
	{

		// Reset slash
		mAttackType = AttackType.Line;
		mSelectedItem = null;

        mbRenderMovementLine = false;

        for (int i = 0; i < mVectorLines.Count; i++)
        {
            mVectorLines[i].active = false;
        }

        mGhost.gameObject.SetActive(false);
	
        mbReadyToMove = false;
	}

	public void FinishDrag()
    {
        PlayTrigger("Ready");

        if (gameObject.name.Equals("Wan"))
        {
            AudioController.Play("doggie bark");
        }
        else
        {
            AudioController.Play("meow");
        }

        collider2D.enabled = false;
	}

	
	/// <summary>
	/// A drag counts as valid only when the target is at least 10.1 units away; UpdateDrag colours
	/// the path white when valid and red otherwise.
	/// </summary>
	public bool AllowMovement()
	{
		if( Vector3.Distance( this.transform.position, mNextPosition ) < 10.1f )
		{
			return false;
		}
		else
		{
			return true;
		}
	}

	/// <summary>
	/// Order matters here: the selected item is consumed, the start point is stored, the trigger is
	/// enabled and mbMoving is set before the tween begins, so HeroCollider sees a moving hero with
	/// a valid lastPosition. The path comes from mAttackType as last set by UpdateDrag.
	/// </summary>
	public void Move()
	{
        collider2D.enabled = true;
        GetComponent<Animator>().enabled = true;
        
        PlayTrigger("Slash");

        if (mSelectedItem != null)
        {
            mSelectedItem.DeselectItem(false);
            mSelectedItem.UseItem();
            mSelectedItem = null;
        }

        mLastPosition = transform.position;
		mAttackCollider.collider2D.enabled = true;

        mGhost.gameObject.SetActive( false );
        
		collider2D.enabled = true;
		mbMoving = true;

		GetComponent<SpriteRenderer>().color = Color.white;


		mRotationTween.enabled = true;
		mRotationTween.ResetToBeginning();
		mRotationTween.PlayForward();

		

		// The multipliers stack. A LargeLine with SlowPower gives 0.6 × 2 × 1.5 = 1.8. For
		// ChainLine, a chain gauge of 3.5 gives 0.6 × (1 + 1.6 × 0.5) = 1.08, and the gauge is not
		// clamped.
		Vector2 slashSize = new Vector2(kDefaultSlashSize, kDefaultSlashSize);

		if( mAttackType == AttackType.LargeLine )
		{
			slashSize *= 2.0f;
		}

		if( mCostume.costumeAbility == CostumeAbility.NightPower && InGameController.GetInstance().timeModifier < 0.5f )
		{
			slashSize *= 1.5f;
		}

        if (mCostume.costumeAbility == CostumeAbility.SlowPower )
        {
            slashSize *= 1.5f;
        }

        if (mCostume.costumeAbility == CostumeAbility.ChainLine)
        {
            slashSize *= (1.00f + 1.6f * (InGameController.GetInstance().mChainGaugeTime / 7.0f));
        }

		mAttackCollider.GetComponent<BoxCollider2D>().size = slashSize;
			                                  


		
		
        Vector3[] path = GetCurrentPath();
		// Completion goes to PlayRotate, which chains into FinishMove.
		iTween.MoveTo( gameObject, iTween.Hash("path", path,
		                                       "time", kMoveTime, 
		                                       "OnComplete", "PlayRotate",
		                                       "ignoretimescale", false,
		                                       "easetype", iTween.EaseType.easeOutQuad ) );

        AudioController.Play("Sword");
	}

    /// <summary>
    /// Builds waypoints from the current position to mNextPosition according to mAttackType; Cross,
    /// TSlash, Bomber and TripleSlash take the default straight line.
    /// </summary>
    public Vector3[] GetCurrentPath()
    {
        Vector3[] returnValue = null;

        switch (mAttackType)
        {
            case AttackType.Line:
            case AttackType.LargeLine:
            default:
                returnValue = new Vector3[2];
                returnValue[0] = transform.position;
                returnValue[1] = new Vector3(mNextPosition.x, mNextPosition.y, 0.0f);
                break;

            case AttackType.ZigZag:

                returnValue = new Vector3[5];
                returnValue[0] = transform.position;
                // The zigzag interpolates at 25, 50 and 75 percent and alternates ±1.5 in y. From
                // (0,0) to (4,0), the points are (1,1.5), (2,-1.5), (3,1.5) and then (4,0).
                returnValue[1] = new Vector3(mNextPosition.x - (mNextPosition.x - transform.position.x) * 0.75f, mNextPosition.y - (mNextPosition.y - transform.position.y) * 0.75f + 1.5f, 0.0f);
                returnValue[2] = new Vector3(mNextPosition.x - (mNextPosition.x - transform.position.x) * 0.5f, mNextPosition.y - (mNextPosition.y - transform.position.y) * 0.5f - 1.5f, 0.0f);
                returnValue[3] = new Vector3(mNextPosition.x - (mNextPosition.x - transform.position.x) * 0.25f, mNextPosition.y - (mNextPosition.y - transform.position.y) * 0.25f + 1.5f, 0.0f);
                returnValue[4] = new Vector3(mNextPosition.x, mNextPosition.y, 0.0f);
                break;

            case AttackType.StarSlash:

                // The sign flips the star's vertical offsets so that the first corner lies beyond
                // the target in the direction of travel.
                float toggle = -1.0f;
                if (mNextPosition.y > transform.position.y)
                {
                    toggle = 1.0f;
                }
                returnValue = new Vector3[5];
                returnValue[0] = transform.position;
                returnValue[1] = new Vector3(mNextPosition.x - (mNextPosition.x - transform.position.x) * 0.5f, mNextPosition.y + 1.5f * toggle, 0.0f);
                returnValue[2] = new Vector3(mNextPosition.x, transform.position.y - (mNextPosition.y - transform.position.y) * 0.5f - 1.5f * toggle, 0.0f);
                returnValue[3] = new Vector3(transform.position.x, mNextPosition.y, 0.0f);
                returnValue[4] = new Vector3(mNextPosition.x, mNextPosition.y, 0.0f);
                break;

            case AttackType.TetraSlash:

                // A step shape: horizontal to the midpoint x, vertical to the target height, then
                // horizontal to the target.
                returnValue = new Vector3[4];
                returnValue[0] = transform.position;
                returnValue[1] = new Vector3(mNextPosition.x - (mNextPosition.x - transform.position.x) * 0.5f, transform.position.y, 0.0f);
                returnValue[2] = new Vector3(mNextPosition.x - (mNextPosition.x - transform.position.x) * 0.5f, mNextPosition.y, 0.0f);
                returnValue[3] = new Vector3(mNextPosition.x, mNextPosition.y, 0.0f);

                break;

            case AttackType.UpperSlash:
                returnValue = new Vector3[3];
                returnValue[0] = transform.position;
                returnValue[1] = new Vector3(mNextPosition.x, transform.position.y, 0.0f);
                returnValue[2] = new Vector3(mNextPosition.x, mNextPosition.y, 0.0f);
                break;

            case AttackType.BoxSlash:
                // Traces a rectangle with the start and target as opposite corners, ending back at
                // the start.
                returnValue = new Vector3[5];
                returnValue[0] = transform.position;
                returnValue[1] = new Vector3(transform.position.x, mNextPosition.y, 0.0f);
                returnValue[2] = new Vector3(mNextPosition.x, mNextPosition.y, 0.0f);
                returnValue[3] = new Vector3(mNextPosition.x, transform.position.y, 0.0f);
                returnValue[4] = transform.position;
                
                break;
        }

        // Only y is clamped, to the range -4 to 5.5, and z becomes 0 only on clamped points; an
        // unclamped first point keeps the transform's z.
        for (int i = 0; i < returnValue.Length; i++)
        {
            if (returnValue[i].y > 5.5f)
            {
                returnValue[i] = new Vector3(returnValue[i].x, 5.5f, 0.0f);
            }
            else if (returnValue[i].y < -4.0f)
            {
                returnValue[i] = new Vector3(returnValue[i].x, -4.0f, 0.0f);
            }
        }

        return returnValue;
    }

    /// <summary>
    /// Called each drag update. It refreshes the attack type from the selected item, or Line when
    /// none is selected, and redraws the preview from the same path Move will follow.
    /// </summary>
    public void UpdateDrag()
    {
        if (mSelectedItem != null)
        {
            mAttackType = mSelectedItem.attackType;
        }
        else
        {
            mAttackType = AttackType.Line;
        }

        Color movementLineColor = Color.red;
        if (!AllowMovement())
        {
            movementLineColor = Color.red;
        }
        else
        {
            movementLineColor = Color.white;
        }

        Vector3[] path = GetCurrentPath();

        List<Vector3[]> lines = new List<Vector3[]>();

        // A path of n points gives n − 1 two-point segments.
        for (int i = 0; i < path.Length - 1; i++)
        {
            Vector3[] line = new Vector3[2];
            line[0] = path[i];
            line[1] = path[i+1];
            lines.Add(line);
        }

        // Line them up in reverse to make draw orders work properly

        for (int i = 4; i >= 0; i--)
        {
            if (i < lines.Count)
            {
                mVectorLines[i].active = true;
                mVectorLines[i].points3 = lines[lines.Count - 1 - i];
            }
            else
            {
                mVectorLines[i].active = false;
            }

            mVectorLines[i].SetColor(movementLineColor);

            float lineScale = kLineSize;
            if( mAttackType == AttackType.LargeLine )
            {
                lineScale *= 2.0f;
            }

            if (mCostume.costumeAbility == CostumeAbility.NightPower && InGameController.GetInstance().timeModifier < 0.5f)
            {
                lineScale *= 1.5f;
            }

            if (mCostume.costumeAbility == CostumeAbility.SlowPower)
            {
                lineScale *= 1.5f;
            }

            if (mCostume.costumeAbility == CostumeAbility.ChainLine)
            {
                lineScale *= (1.00f + 1.6f * (InGameController.GetInstance().mChainGaugeTime / 7.0f));
            }

            mVectorLines[i].SetWidth(lineScale, 0);
        }

        mbRenderMovementLine = true;

        // The ghost is shown only when no slash is running. It sits at the home column, at the
        // height where the path ends.
        if (!mGhost.gameObject.activeSelf)
        {
            if (!mbMoving)
            {
                mGhost.gameObject.SetActive(true);
            }
        }

        Vector3 ghostPosition = mGhost.transform.position;
        ghostPosition.x = mInitialXPosition;
        ghostPosition.y = path[path.Length - 1].y;
        mGhost.transform.position = ghostPosition;
    }



	
}
