/*
 * Idles two looping characters: while an animation is stopped, its first sprite is shown along
 * with its cup. About one second after the right character stops, both animations restart
 * together.
 */
using UnityEngine;

public class HomeSceneController : MonoBehaviour 
{
    [SerializeField] UISpriteAnimation mLeftCharacter = null;
    [SerializeField] UISpriteAnimation mRightCharacter = null;
    [SerializeField] GameObject mLeftCup;
    [SerializeField] GameObject mRightCup;

    float mPlayCounter = 0.0f;

    private void FixedUpdate()
    {
        if (!mLeftCharacter.isPlaying)
        {
            mLeftCharacter.GetComponent<UISprite>().spriteName = "evveryday_wan0";
        }
        mLeftCup.SetActive(!mLeftCharacter.isPlaying);

        if (!mRightCharacter.isPlaying)
        {
            mRightCharacter.GetComponent<UISprite>().spriteName = "evveryday_nyan0";

            // The countdown starts only when none is running, so repeated stopped frames do not
            // extend it.
            if (mPlayCounter <= 0.0f)
            {
                mPlayCounter = 1.0f;
            }

        }
        mRightCup.SetActive(!mRightCharacter.isPlaying);


        if (mPlayCounter > 0.0f)
        {
            // Inside FixedUpdate, Time.deltaTime gives the fixed step, so the countdown follows
            // fixed updates.
            mPlayCounter -= Time.deltaTime;

            if (mPlayCounter <= 0.0f)
            {
                mLeftCharacter.ResetToBeginning();
                mRightCharacter.ResetToBeginning();
            }
        }
    }
}
