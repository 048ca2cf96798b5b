/*
 * Shows the high-score panel: enabling it rebuilds the score list from the profile and slides the
 * panel in with the first TweenPosition. Hide plays the second tween, and FinishHide deactivates
 * the object.
 */
using UnityEngine;

public class HighscoreController : MonoBehaviour 
{
	[SerializeField] UIGrid mScoresGrid;
	[SerializeField] GameObject mScoreLabelPrefab;
	[SerializeField] GameObject mMovementObject;

	public void OnEnable()
    {
        gameObject.SetActive(true);
        if( mScoresGrid != null )
		{
			// Children are destroyed from the last index down, so removal never shifts an index
			// still to be visited.
			for( int i = mScoresGrid.transform.childCount-1; i >= 0; i-- )
			{
				DestroyImmediate( mScoresGrid.GetChild( i ).gameObject ); // Destroys the whole gameobject(s)
			}

			Profile profile = ProfileManager.GetInstance().profile;
			for( int i = 0; i < profile.highScores.Count; i++ )
			{
                UILabel newLabel = (Instantiate(mScoreLabelPrefab) as GameObject).GetComponent<UILabel>();
                string score = profile.highScores[i].points.ToString();

                
                // Rows follow the profile's order and are numbered from 1, so the first entry with
                // 1200 points reads "1. 1200".
                newLabel.text = (i + 1) + ". " + score;
				newLabel.transform.parent = mScoresGrid.transform;
				newLabel.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
			}

			// Reposition grid
			mScoresGrid.repositionNow = true;
		}


		// Disabling the hide tween stops it from fighting the show tween; Hide does the reverse.
		mMovementObject.GetComponents<TweenPosition>()[ 1 ].enabled = false;
        mMovementObject.GetComponents<TweenPosition>()[0].ResetToBeginning();
		mMovementObject.GetComponents<TweenPosition>()[ 0 ].PlayForward();

	}

	public void Hide()
	{
        AudioController.Play("ui back");
		mMovementObject.GetComponents<TweenPosition>()[ 0 ].enabled = false;
        mMovementObject.GetComponents<TweenPosition>()[1].ResetToBeginning();
		mMovementObject.GetComponents<TweenPosition>()[ 1 ].PlayForward();
	}

	public void FinishHide()
	{
		gameObject.SetActive( false );
	}

    public void LeaderboardsButton()
    {
        AchievementManager.GetInstance().OpenLeaderboardUI();
    }
}
