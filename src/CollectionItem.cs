/*
 * Opens or closes one collection tile's window. The left and right window sprites have position
 * and fill tweens, and the tile has a colour tween. The collider is switched so that only opened
 * tiles can be clicked.
 */
using UnityEngine;

public class CollectionItem : MonoBehaviour 
{
	public string mCollectionID = string.Empty;
	
	/// <summary>
	/// Stops the tweens without resetting them and disables the collider, so the tile cannot be
	/// selected.
	/// </summary>
	public void CancelAnimations()
	{
		GetComponent<TweenColor>().enabled = false;
		transform.Find("WindowSpriteLeft").GetComponent<TweenPosition>().enabled = false;
		transform.Find("WindowSpriteRight").GetComponent<TweenPosition>().enabled = false;
		transform.Find("WindowSpriteLeft").GetComponent<TweenFill>().enabled = false;
		transform.Find("WindowSpriteRight").GetComponent<TweenFill>().enabled = false;
			
		collider.enabled = false;
	}
	
	/// <summary>
	/// Each window tween is reset and replayed after inDelay; the colour tween restarts with its
	/// own delay unchanged. The collider is enabled right away, before the delay ends.
	/// </summary>
	public void PlayAnimations(float inDelay)
	{
		GetComponent<TweenColor>().ResetToBeginning();
		GetComponent<TweenColor>().PlayForward();
		
		transform.Find("WindowSpriteLeft").GetComponent<TweenPosition>().delay = inDelay;
		transform.Find("WindowSpriteLeft").GetComponent<TweenPosition>().ResetToBeginning();
		transform.Find("WindowSpriteLeft").GetComponent<TweenPosition>().PlayForward();
		transform.Find("WindowSpriteRight").GetComponent<TweenPosition>().delay = inDelay;
		transform.Find("WindowSpriteRight").GetComponent<TweenPosition>().ResetToBeginning();
		transform.Find("WindowSpriteRight").GetComponent<TweenPosition>().PlayForward();
		
		transform.Find("WindowSpriteLeft").GetComponent<TweenFill>().delay = inDelay;
		transform.Find("WindowSpriteLeft").GetComponent<TweenFill>().ResetToBeginning();
		transform.Find("WindowSpriteLeft").GetComponent<TweenFill>().PlayForward();
		transform.Find("WindowSpriteRight").GetComponent<TweenFill>().delay = inDelay;
		transform.Find("WindowSpriteRight").GetComponent<TweenFill>().ResetToBeginning();
		transform.Find("WindowSpriteRight").GetComponent<TweenFill>().PlayForward();
		
		collider.enabled = true;
	}
}
