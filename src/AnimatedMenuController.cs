/*
 * Plays paired open and close tweens on a menu. Index 0 of each tween list is the opening tween
 * and index 1 the closing one, so component order on the objects matters. Enabling the object
 * starts the open pair, OnClose starts the close pair, and FinishCloseAnimation hides the object.
 */
using UnityEngine;

public class AnimatedMenuController : MonoBehaviour 
{
	[SerializeField] private UI2DSprite mBackground;
	[SerializeField] private UISprite mMovementFrame;

	[SerializeField] private float mAnimationSpeed = 1f;

	// Use this for initialization
	void Start () 
	{
		if(mBackground != null)
		{
			// The background is optional, but the movement frame is required and needs at least
			// two TweenPosition components.
			mBackground.GetComponents<TweenAlpha>()[0].duration = mAnimationSpeed;
			mBackground.GetComponents<TweenAlpha>()[1].duration = mAnimationSpeed;
		}
		mMovementFrame.GetComponents<TweenPosition>()[0].duration = mAnimationSpeed; 
		mMovementFrame.GetComponents<TweenPosition>()[1].duration = mAnimationSpeed; 
	}

	void OnEnable()
	{
		if(mBackground != null)
		{
			// The opposite tween is disabled first so it cannot keep driving the same property
			// alongside the restarted one.
			mBackground.GetComponents<TweenAlpha>()[1].enabled = false;
			mBackground.GetComponents<TweenAlpha>()[0].enabled = true;
			mBackground.GetComponents<TweenAlpha>()[0].ResetToBeginning();
			mBackground.GetComponents<TweenAlpha>()[0].PlayForward();
		}
		mMovementFrame.GetComponents<TweenPosition>()[1].enabled = false;
		mMovementFrame.GetComponents<TweenPosition>()[0].enabled = true;
		mMovementFrame.GetComponents<TweenPosition>()[0].ResetToBeginning();
		mMovementFrame.GetComponents<TweenPosition>()[0].PlayForward();
	}

	public void OnClose()
	{
		AudioController.Play("ui back");
		if(mBackground != null)
		{
			mBackground.GetComponents<TweenAlpha>()[0].enabled = false;
			mBackground.GetComponents<TweenAlpha>()[1].enabled = true;
			mBackground.GetComponents<TweenAlpha>()[1].ResetToBeginning();
			mBackground.GetComponents<TweenAlpha>()[1].PlayForward();
		}
		mMovementFrame.GetComponents<TweenPosition>()[0].enabled = false;
		mMovementFrame.GetComponents<TweenPosition>()[1].enabled = true;
		mMovementFrame.GetComponents<TweenPosition>()[1].ResetToBeginning();
		mMovementFrame.GetComponents<TweenPosition>()[1].PlayForward();
	}

	public void FinishOpenAnimation()
	{
	}
	
	
	public void FinishCloseAnimation()
	{
		// Because the object is deactivated, showing the menu again runs OnEnable and replays the
		// open animation.
		gameObject.SetActive(false);
	}
}
