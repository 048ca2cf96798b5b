/*
 * Ensures each enemy or field item touched by the hero's attack trigger is slashed at most once
 * per slash, and only while the hero is moving; FinishSlash clears the record for the next slash.
 */
using UnityEngine;

using System.Collections.Generic;

public class HeroCollider : MonoBehaviour 
{
	[SerializeField] Hero mHero;
	/// <summary>
	/// Objects already hit during the current slash; duplicates are blocked until FinishSlash.
	/// </summary>
	List<GameObject> mSlashedObjects = new List<GameObject>();

	void OnTriggerEnter2D(Collider2D other)
	{
		if( mHero.moving == true && !mSlashedObjects.Contains( other.gameObject ) )
		{
			if( other.gameObject.GetComponent<Enemy>() != null )
			{
				other.gameObject.GetComponent<Enemy>().Slash( mHero.lastPosition );
			}
            else if (other.gameObject.GetComponent<FieldItem>() != null)
            {
                other.gameObject.GetComponent<FieldItem>().Slash(mHero.lastPosition);
            }

			// Any object touched while moving is recorded, even one with neither component.
			mSlashedObjects.Add( other.gameObject );
		}
	}

	public void FinishSlash()
	{
		mSlashedObjects.Clear();
	}
}
