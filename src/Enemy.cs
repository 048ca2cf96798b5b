/*
 * Spawns, moves and destroys one slashable enemy. InitializeEnemy sets its stats, collider and
 * light from its spawner and the archetype named by the spawner's monsterID. Update then moves it
 * each frame along its movement pattern. Each hit calls Slash, which counts the hit and stores its
 * position. A later FinishedSlash spends those hits at once. A survivor is knocked back to the
 * right. A killed enemy has its sprite cut along every stored slash line, and the player gets
 * points and kills. mSlashes, mSlashedPositions and index are shared across these calls.
 */
using UnityEngine;
using System.Collections.Generic;

public class Enemy : MonoBehaviour 
{
	/// <summary>
	/// Vertical limit in local units for ZigZag and StraightPath movement. The lower limit is its
	/// negative.
	/// </summary>
	const float kYBoundsMaximum = 4f;

	/// <summary>
	/// Hit points. InitializeEnemy overwrites this from the archetype, and FinishedSlash lowers it
	/// by the pending slash count.
	/// </summary>
	int mHealth = 1;
	/// <summary>
	/// Hits taken since the last FinishedSlash. While it is nonzero Update skips all movement.
	/// FinishedSlash resets it to zero.
	/// </summary>
	int mSlashes;
	float mSpeed = 1f;
	MovementType mMovementType;
	bool mbIsElite;
	[SerializeField]
	GameObject mDoubleSlashEffect;

	[SerializeField] Light mLight;


	// Variables 
	float amplitudeX = 5.0f;
	float amplitudeY = 2.5f;
	float omegaX = 1.0f;
	float omegaY = 2.0f;
	/// <summary>
	/// Phase for the curved paths. It grows by deltaTime times speed, and FinishedSlash pulls it
	/// back after a knockback.
	/// </summary>
	float index;


	/// <summary>
	/// Direction flags for ZigZag and StraightPath. Both start false, so those enemies first move
	/// down.
	/// </summary>
	bool mbMovingUp, mbMovingLeft;
	/// <summary>
	/// During a StraightPath left step this drops by 0.03 each frame. Reaching -0.5 takes 17 frames
	/// and ends the step.
	/// </summary>
	float mLeftMovement;

	bool mbPause;
	float mPauseTimer;

	Vector3 mNextPosition = new Vector3(0f, 0f, 0f);

	EnemyArchetype mEnemyArchetype;

	/// <summary>
	/// Pieces made by SpriteSlicer2D, filled by reference. After the first cut, later cuts slice
	/// these pieces instead of the whole object.
	/// </summary>
	List<SpriteSlicer2DSliceInfo> m_SlicedSpriteInfo = new List<SpriteSlicer2DSliceInfo>();
	
	/// <summary>
	/// Positions of the hits taken this round. Each one becomes a cut line on death, and the list
	/// is cleared at the end of FinishedSlash.
	/// </summary>
	public List<Vector3> mSlashedPositions = new List<Vector3>();

	/// <summary>
	/// Base height for the curved paths. It is taken after the spawn position has been applied.
	/// </summary>
	float mStartPositionY;
	float mStartPositionX;

	/// <summary>
	/// Maps the movement column of the monster data to a MovementType with exact, case-sensitive
	/// matches. Any other text gives Line, and a null string throws.
	/// </summary>
	public static MovementType GetMovementTypeForString(string inString)
	{
		if (inString.Equals("Sine"))
		{
			return MovementType.Sine;
		}
		else if (inString.Equals("StraightPath"))
		{
			return MovementType.StraightPath;
		}
		else if (inString.Equals("ZigZag"))
		{
			return MovementType.ZigZag;
		}
		
		return MovementType.Line;
	}

	public int slashes 
	{
		get { return mSlashes; }
	}

	/// <summary>
	/// Must run before Update moves the enemy, because speed, movement type and start height all
	/// come from here.
	/// </summary>
	public void InitializeEnemy(Spawner inSpawner, bool inbIsElite = false)
	{
		// An unknown ID returns null, and the uid read on the next line then throws.
		mEnemyArchetype = EnemyManager.GetInstance().GetEnemyArchetypeForUID(inSpawner.monsterID);

		// The first sighting of an archetype is added to the profile and saved at once, so this
		// save happens once per archetype.
		if (!ProfileManager.GetInstance().profile.seenEnemies.Contains(mEnemyArchetype.uid))
		{
			ProfileManager.GetInstance().profile.seenEnemies.Add(mEnemyArchetype.uid);
			ProfileManager.GetInstance().SaveProfile();
		}


		mMovementType = mEnemyArchetype.movementType;

		if (mMovementType == MovementType.RotateAndRandomZigZag)
		{
			mNextPosition = new Vector3(0f, 0f, 0f);
		}

		transform.localPosition = inSpawner.startingPosition;
		// The animator controller is loaded from Resources under the archetype uid. Update(0f)
		// applies it at once, before the sprite bounds are read below.
		GetComponent<Animator>().runtimeAnimatorController = Resources.Load(mEnemyArchetype.uid) as RuntimeAnimatorController;

		GetComponent<Animator>().Update(0f);

		GetComponent<Rigidbody2D>().fixedAngle = true;

		// shrink collider size relative to sprite size
		CircleCollider2D theCollider = transform.GetComponent<CircleCollider2D>();
		
		// ratio compares the sprite width to the collider radius before that radius is replaced.
		// For example, a sprite 2 wide over radius 0.5 gives ratio 4, the radius becomes 1, and
		// the spot angle is multiplied by 4.
		float ratio = GetComponent<SpriteRenderer>().sprite.bounds.size.x / theCollider.radius;
		
		theCollider.radius = GetComponent<SpriteRenderer>().sprite.bounds.size.x / 2;
		
		mLight.spotAngle *= ratio;


		// The enemies shouldn't collide against each other
		Enemy[] enemyList = FindObjectsOfType(typeof(Enemy)) as Enemy[];
		
		// Includes every enemy found, this one among them, and pairs each one's collider with this
		// enemy's collider.
		for (int firstEnemyCounter = 0; firstEnemyCounter < enemyList.Length; firstEnemyCounter++)
		{
			Physics2D.IgnoreCollision(collider2D, enemyList[firstEnemyCounter].collider2D);
		}


		mHealth = mEnemyArchetype.health;
		// Speed comes from the spawner, not from the archetype's speed range.
		mSpeed = inSpawner.speed;

		// An elite gets 0.6 times the speed, 5 times the health and 1.5 times the scale. For
		// example, archetype health 2 becomes 10.
		if (inbIsElite)
		{
			mSpeed *= .6f;
			mHealth *= 5;
			transform.localScale = new Vector3(1.5f, 1.5f, 1f);
			mbIsElite = true;
		}
		mStartPositionY = transform.localPosition.y;

	}

	/// <summary>
	/// Does nothing while paused. Movement runs only with no pending slashes and positive health,
	/// so a slashed enemy stands still until FinishedSlash.
	/// </summary>
	void Update() 
	{
		if (InGameController.GetInstance().paused)
		{
			return;
		}

		// The light dims as the day modifier rises. A modifier of 0.6 gives intensity 0.4.
		mLight.intensity = 1f - InGameController.GetInstance().gameTimeController.mTimeModifier;


		if (mSlashes == 0 && mHealth > 0)	// Normal update
		{
			if (mMovementType == MovementType.Line)
			{
				// straight horizontal movement
				Vector3 thePosition = transform.localPosition;
				// Moves left 0.04 times speed units each frame, a step per frame rather than per
				// second.
				thePosition.x -= 0.04f * mSpeed;
				
				transform.position = thePosition;
			}
			else if (mMovementType == MovementType.Sine)
			{
				// x swings between -5 and 5. Abs keeps y between the start height and 2.5 above
				// it, and omegaY of 2 gives two bounces for each horizontal swing.
				index += Time.deltaTime * mSpeed;
				float x = amplitudeX * Mathf.Cos(omegaX * index);
				float y = Mathf.Abs(amplitudeY * Mathf.Sin(omegaY * index)) + mStartPositionY;
				
				transform.localPosition = new Vector3(x, y, 0f);

			}
			else if (mMovementType == MovementType.ZigZag)
			{
				Vector3 thePosition = transform.localPosition;

				float oldYPosition = thePosition.y;
				float oldXPosition = thePosition.x;


				// The vertical step is 0.1 times speed per frame against 0.025 horizontally, so
				// the zigzag is four times steeper than it is wide and turns at plus or minus 4.
				float ySpeed = 0.1f * mSpeed;


				oldXPosition -= (0.025f * mSpeed);
				if (mbMovingUp)
				{
					oldYPosition += ySpeed;
					
					if (oldYPosition > kYBoundsMaximum)
					{
						oldYPosition = kYBoundsMaximum;
						mbMovingUp = !mbMovingUp;
					}
				}
				else if (!mbMovingUp)
				{
					oldYPosition -= ySpeed;
					
					if (oldYPosition < -kYBoundsMaximum)
					{
						oldYPosition = -kYBoundsMaximum;
						mbMovingUp = !mbMovingUp;
					}
				}

				transform.localPosition = new Vector3(oldXPosition, oldYPosition, 0f);
			}
			else if (mMovementType == MovementType.StraightPath)
			{
				Vector3 thePosition = transform.localPosition;
				
				float oldYPosition = thePosition.y;
				float oldXPosition = thePosition.x;
				
				
				float ySpeed = 0.1f * mSpeed;
				
				float xSpeed = 0.1f * mSpeed;
				
				
				// The phases cycle as follows. A vertical run ends at plus or minus 4, then the
				// enemy steps left for 17 frames at 0.1 times speed per frame, then it runs
				// vertically the other way.
				if (mbMovingLeft)
				{
					oldXPosition -= xSpeed;
					
					mLeftMovement -= 0.03f;
					if (mLeftMovement <= -0.5f)
					{
						mLeftMovement = 0f;
						mbMovingLeft = false;
						mbMovingUp = !mbMovingUp;
					}
				}
				else if (mbMovingUp)
				{
					oldYPosition += ySpeed;
					if (oldYPosition > kYBoundsMaximum)
					{
						oldYPosition = kYBoundsMaximum;
						mbMovingLeft = true;
					}
				}
				else if (!mbMovingUp)
				{
					oldYPosition -= ySpeed;
					
					if (oldYPosition < -kYBoundsMaximum)
					{
						oldYPosition = -kYBoundsMaximum;
						mbMovingLeft = true;
					}
				}
				
				transform.localPosition = new Vector3(oldXPosition, oldYPosition, 0f);
			}
			else if (mMovementType == MovementType.RotateAndRandomZigZag)
			{
				// Follows the same curve as Sine.
				index += Time.deltaTime * mSpeed;
				float x = amplitudeX * Mathf.Cos(omegaX * index);
				float y = Mathf.Abs(amplitudeY * Mathf.Sin(omegaY * index)) + mStartPositionY;
				
				transform.localPosition = new Vector3(x, y, 0f);

			}
			else if (mMovementType == MovementType.JumpAndDiagonal)
			{
				// Follows the same curve as Sine.
				index += Time.deltaTime * mSpeed;
				
				float x = amplitudeX * Mathf.Cos(omegaX * index);
				float y = 	Mathf.Abs((amplitudeY * Mathf.Sin(omegaY * index))) + mStartPositionY;
				
				transform.localPosition = new Vector3(x, y, 0f);
			}

			// An enemy that passes x = -4.5 deals one damage to the player and removes itself.
			if (transform.localPosition.x < -4.5f)
			{
				InGameController.GetInstance().DealDamage(1);
				Destroy(gameObject);
			}

		}
	}

	/// <summary>
	/// Makes the rigidbody dynamic, stores the hit position and registers the object with
	/// InGameController. FinishedSlash later uses the count and the positions.
	/// </summary>
	public void Slash(Vector3 inFromSlashPosition) 
	{
		mSlashedPositions.Add(inFromSlashPosition);

		GetComponent<Rigidbody2D>().isKinematic = false;
			
		mSlashes++;
		InGameController.GetInstance().AddSlashedEnemy(gameObject);
	}
	
	public void FinishedSlash() 
	{
		// All pending hits land at once, so three hits in one round take away 3 health.
		mHealth -= mSlashes;

		if (mHealth == 1)
		{
			GetComponent<TweenColor>().enabled = true;
		}
		

		InGameController iGameController = InGameController.GetInstance();

		// If either hero wears an Assassin costume, there is a 10% chance of an instant kill.
		if (iGameController.wan.costume.costumeAbility == CostumeAbility.Assassin || iGameController.nyan.costume.costumeAbility == CostumeAbility.Assassin)
		{
			if (Random.Range(0f, 1f) < 0.1f)
			{
				mHealth = 0;
			}
		}

		if (mHealth > 0)
		{

			// A survivor is pushed 2 units right, up to 4.5, and index is lowered by 5 minus the
			// new x, with a floor of 0.5. For example, at x = 1 the target is 3 and index drops by
			// 2.
			float newXPosition = transform.position.x + 2f;

			if (newXPosition > 4.5f)
			{
				newXPosition = 4.5f;
			}

			index -= 5f - newXPosition;
			if (index < 0.5f)
			{
				index = 0.5f;
			}

			iTween.MoveTo(gameObject, iTween.Hash("x", newXPosition, "time", 0.5f, "easeType", iTween.EaseType.easeOutExpo, "isLocal", true));
			
			// Clears the motion gained while dynamic. The rigidbody is left non-kinematic.
			GetComponent<Rigidbody2D>().velocity = Vector3.zero;
			GetComponent<Rigidbody2D>().angularVelocity = 0f;
			GetComponent<Rigidbody2D>().fixedAngle = true;
			GetComponent<Rigidbody2D>().inertia = 0f;
			GetComponent<Rigidbody2D>().isKinematic = true;
			GetComponent<Rigidbody2D>().isKinematic = false;
		}


		if (mHealth <= 0)
		{


			// Makes one cut per stored hit. flyPosition mirrors the hit point through the enemy's
			// position, so the cut line runs from the hit point through the enemy's center.
			for (int i = 0; i < mSlashedPositions.Count; i++)
			{

				Vector3 slashPosition = mSlashedPositions[i];
				
				Vector3 flyPosition = transform.position;
				flyPosition.x = flyPosition.x + (flyPosition.x - slashPosition.x);
				flyPosition.y = flyPosition.y + (flyPosition.y - slashPosition.y);
				
				// Unit vector along the cut, pointing from the mirrored point toward the hit
				// point.
				Vector2 randomFlyVector = slashPosition - flyPosition;
				randomFlyVector.Normalize();
				
				if (m_SlicedSpriteInfo.Count > 0)
				{
					
					for (int counter = 0; counter < m_SlicedSpriteInfo.Count; counter++)
					{
						
						for (int childCounter = 0; childCounter < m_SlicedSpriteInfo[counter].ChildObjects.Count; childCounter++)
						{
							SpriteSlicer2D.SliceSprite(slashPosition, flyPosition, m_SlicedSpriteInfo[counter].ChildObjects[childCounter].gameObject, true, ref m_SlicedSpriteInfo);
							
						}
					}
				}
				else 
				{
					SpriteSlicer2D.SliceSprite(slashPosition, flyPosition, gameObject, true, ref m_SlicedSpriteInfo);
					
				}
				
				
				// make sure that all affected sliced sprites have a rigid body and the knife force vector applied
				if (m_SlicedSpriteInfo.Count > 0)
				{
					
					for (int counter = 0; counter < m_SlicedSpriteInfo.Count; counter++)
					{
						
						for (int childCounter = 0; childCounter < m_SlicedSpriteInfo[counter].ChildObjects.Count; childCounter++)
						{
							
							if (m_SlicedSpriteInfo[counter].ChildObjects[childCounter] == null || m_SlicedSpriteInfo[counter].ChildObjects[childCounter].GetComponent<Rigidbody2D>() == null)
							{
								continue;
							}
							
							// Pieces at even and odd positions are pushed in opposite directions
							// along the cut so they separate. Each piece is destroyed after 0.5 s.
							if (childCounter % 2 == 0)
							{
								m_SlicedSpriteInfo[counter].ChildObjects[childCounter].GetComponent<Rigidbody2D>().AddForce(randomFlyVector * 0.01f);
							}
							else
							{
								m_SlicedSpriteInfo[counter].ChildObjects[childCounter].GetComponent<Rigidbody2D>().AddForce(randomFlyVector * -1f * 0.01f);
							}
							
							Destroy(m_SlicedSpriteInfo[counter].ChildObjects[childCounter], 0.5f);
						}
						
					}
				}
				
				Destroy(gameObject, 1f);
			}

			// Awards 100 points per hit in the killing round, plus 1000 for an elite.
			int pointsEarned = 100 * mSlashes;
			if (mbIsElite)
			{
				pointsEarned += 1000;
			}
			InGameController.GetInstance().UpdatePoints(pointsEarned);

			ProfileManager.GetInstance().profile.numTotalKills++;
			InGameController.GetInstance().score.kills++;
			
		}

		// Runs for survivors and kills alike, so the next round of hits starts from zero.
		mSlashes = 0;
		AudioController.Play("enemy kill split");
		mSlashedPositions.Clear();

	}
}
