/*
 * Plays a two-step hand-and-line tutorial animation and keeps the main game paused while the
 * tutorial is shown, but only in the "MainGame" scene.
 */
using UnityEngine;

public class TutorialController: MonoBehaviour {

    [SerializeField] private GameObject mWanLine;
    [SerializeField] private GameObject mNyanLine;
    [SerializeField] private GameObject mTutorialHand;
    
    public void Close(){
        
        if(Application.loadedLevelName.Equals("MainGame")){

            InGameController.GetInstance().paused = false;
        }

        this.gameObject.SetActive(false);
    }

    void OnEnable(){
        // Each time the tutorial is shown, it restarts from the first line.
        PlayWanLine();

        if(Application.loadedLevelName.Equals("MainGame")){

            // In other scenes the tutorial only animates and nothing is paused.
            InGameController.GetInstance().paused = true;
        }
    }

    public void PlayWanLine(){
        mWanLine.GetComponent<TweenFill>().ResetToBeginning();
        mWanLine.GetComponent<TweenFill>().PlayForward();
        
        // The second line is stopped and cleared so that only the first line draws.
        mNyanLine.GetComponent<TweenFill>().enabled = false;
        mNyanLine.GetComponent<TweenFill>().ResetToBeginning();

        // The hand's TweenPosition components are used by order: index 0 animates the first line
        // and index 1 the second, so their order on the object matters.
        mTutorialHand.GetComponents<TweenPosition>()[1].enabled = false;
        mTutorialHand.GetComponents<TweenPosition>()[0].ResetToBeginning();
        mTutorialHand.GetComponents<TweenPosition>()[0].PlayForward();
    }

    public void PlayNyanLine(){
        mNyanLine.GetComponent<TweenFill>().PlayForward();
        // The first hand tween is stopped so that it does not fight the second over the hand's
        // position.
        mTutorialHand.GetComponents<TweenPosition>()[0].enabled = false;
        mTutorialHand.GetComponents<TweenPosition>()[1].ResetToBeginning();
        mTutorialHand.GetComponents<TweenPosition>()[1].PlayForward();
    }
}
