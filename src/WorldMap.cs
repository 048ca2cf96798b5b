/*
 * Shows travel progress on a 45-area map, based on the profile's kmTravelled, with areas of
 * 1600/12 km and tours of kTotalPerTour km. Start reads the worldMapSet preference to pick a mode,
 * calls OpenMap, resets that preference and opens the help group the first time. OpenMap fills the
 * four labels, hides areas past the one reached, places mWanNyanSprite and enables the first cloud
 * tween. In the in-game mode the values start from the distance before kmChange, and after
 * FinishCloudTween sets mbCounting, Update eases them toward the current totals.
 */
using UnityEngine;

public class WorldMap : MonoBehaviour {
    /// <summary>
    /// Kilometres per tour: 9000 km shows 1.50 tours.
    /// </summary>
    public const float kTotalPerTour = 6000.0f;

    [SerializeField]
    private GameObject mMapObject = null;
    [SerializeField]
    private GameObject mWanNyanSprite = null;
    [SerializeField]
    private GameObject mPurpleCloudGroup = null;
    [SerializeField]
    private GameObject mHelpButton = null;
    [SerializeField]
    private GameObject mHelpGroup = null;
    [SerializeField]
    private UILabel mToursLabel = null;
    [SerializeField]
    private UILabel mVisitedLabel = null;
    [SerializeField]
    private UILabel mTotalLabel = null;
    [SerializeField]
    private UILabel mNextLabel = null;

    /// <summary>
    /// Chosen in Start; true selects the animated count from the pre-run distance.
    /// </summary>
    private bool mbInGame = false;
    private bool mbFinishedCount = false;
    private bool mbCounting = false;
    /// <summary>
    /// Area length, 1600/12 ≈ 133.33 km, assigned in OpenMap.
    /// </summary>
    private float totalPer = 0;
    private float toursFrom = 0;
    private float toursTo = 0;
    private float areasFrom = 0;
    private float areasTo = 0;
    private float totalFrom = 0;
    private float totalTo = 0;
    private float nextFrom = 0;
    private float nextCheckFrom = 0;
    /// <summary>
    /// Areas crossed this run (kmChange / totalPer); nextCheckFrom eases from 0 toward it.
    /// </summary>
    private float nextCheck = 0;
    private GameObject fromArea, toArea;
    private Vector3 newPositionArea = new Vector3(0, 0, 0);

    // Use this for initialization
    void Start() {
        // flags
        if (!PlayerPrefs.HasKey("worldMapSet") || PlayerPrefs.GetInt("worldMapSet") == 0)
            mbInGame = false;
        else
            mbInGame = true;

        OpenMap();
        // Cleared so the next Start takes the static path unless the preference is set to a
        // nonzero value again.
        PlayerPrefs.SetInt("worldMapSet", 0);

        // check if the player hasn't seen the help tutorial on it
        if ((ProfileManager.GetInstance().profile.tutorialFlags & TutorialFlags.WorldMapTutorial) == 0) {
            // set the flag
            ProfileManager.GetInstance().profile.tutorialFlags |= TutorialFlags.WorldMapTutorial;

            // open the tutorial
            OpenMapTutorial();
        }
    }

    public void OpenMap() {
        var profileManager = ProfileManager.GetInstance();

        if (mbInGame) {
            // PlayerPrefs.GetFloat returns 0 for a missing key, so there is then nothing to count.
            var kmChange = PlayerPrefs.GetFloat("kmChange");
            var km = profileManager.profile.kmTravelled;
            totalPer = 1600.0f / 12.0f;
            var areaNumberTo = km / totalPer;
            var tourNumberTo = km / kTotalPerTour;
            var remain = totalPer - (km % totalPer);
            totalTo = km;
            totalFrom = (km - kmChange);
            toursTo = tourNumberTo;
            toursFrom = totalFrom / kTotalPerTour;
            areasTo = areaNumberTo;
            areasFrom = totalFrom / totalPer;
            nextCheck = (km - totalFrom) / totalPer;
            nextCheckFrom = 0.0f;
            // Kilometres from the starting distance to the next area boundary: starting at 100 km
            // gives 33.33.
            nextFrom = totalPer - totalFrom % totalPer;
            mToursLabel.text = toursFrom.ToString("F");
            mVisitedLabel.text = areasFrom.ToString("F");
            mTotalLabel.text = totalFrom.ToString("F");
            mNextLabel.text = nextFrom.ToString("F");
            // Needs at least 45 children. With km 300 and kmChange 200, areasTo is 2.25, so
            // children 3 to 44 are hidden and child 2 is the target, and areasFrom is 0.75, so the
            // sprite starts at child 0.
            for (int i = 0; i < 45; ++i) {
                if (i > (int)areaNumberTo)
                    mMapObject.transform.GetChild(i).gameObject.SetActive(false);

                if (i == (int)areasFrom) {
                    mWanNyanSprite.transform.localPosition = mMapObject.transform.GetChild(i).localPosition;
                    newPositionArea = mMapObject.transform.GetChild(i).localPosition;
                    fromArea = mMapObject.transform.GetChild(i).gameObject;
                }

                if (i == Mathf.Min((int)areasTo, 44)) {
                    toArea = mMapObject.transform.GetChild(i).gameObject;
                }
            }
        } else {
            float km = profileManager.profile.kmTravelled;
            totalPer = 1600.0f / 12.0f;
            var areaNumber = km / totalPer;
            var tourNumber = km / kTotalPerTour;
            var remain = totalPer - (km % totalPer);
            mToursLabel.text = tourNumber.ToString("F");
            mVisitedLabel.text = areaNumber.ToString("F");
            mTotalLabel.text = km.ToString("F");
            mNextLabel.text = remain.ToString("F");
            for (int i = 0; i < 45; ++i) {
                // The comparison is with the float, so 2.25 hides child 3 onward and places the
                // sprite at child 2.
                if (i > areaNumber)
                    mMapObject.transform.GetChild(i).gameObject.SetActive(false);
                else if (i == (int)areaNumber) {
                    mWanNyanSprite.transform.localPosition = mMapObject.transform.GetChild(i).localPosition;
                }
            }
        }

        // Component order matters: index 0 opens the clouds and CloseMap enables index 1.
        mPurpleCloudGroup.GetComponents<TweenPosition>()[0].enabled = true;

    }

    void Update() {
        if (mbCounting) {
            var dt = Time.deltaTime;
            // With deltaTime as t, each frame covers a fraction of the remaining gap, so the
            // values slow down as they near the targets.
            toursFrom = Mathf.Lerp(toursFrom, toursTo, dt);
            areasFrom = Mathf.Lerp(areasFrom, areasTo, dt);
            totalFrom = Mathf.Lerp(totalFrom, totalTo, dt);
            nextCheckFrom = Mathf.Lerp(nextCheckFrom, nextCheck, dt);
            newPositionArea = Vector3.Lerp(newPositionArea, toArea.transform.localPosition, dt);
            mWanNyanSprite.transform.localPosition = newPositionArea;

            mToursLabel.text = toursFrom.ToString("F");
            mVisitedLabel.text = areasFrom.ToString("F");
            mTotalLabel.text = totalFrom.ToString("F");
            // The kilometres counted so far are subtracted, and the result is wrapped into the
            // range 0 to totalPer: 33.33 - 50 = -16.67, which becomes 116.67.
            float remain = nextFrom - totalPer * nextCheckFrom;
            remain = (remain % totalPer + totalPer) % totalPer;
            mNextLabel.text = remain.ToString("F");

            // Rounding ends the count, since Lerp only approaches its target: 299.6 rounds to 300.
            if (Mathf.Round(totalFrom) >= Mathf.Round(totalTo)) {
                mbCounting = false;
                mbFinishedCount = true;
            }
        }
    }

    // table map help open
    public void OpenMapTutorial() {
        mHelpGroup.SetActive(true);
    }

    // table map help close
    public void CloseMapTutorial() {
        mHelpGroup.SetActive(false);
    }

    public void FinishCloudTween() {
        // Counting starts only in the in-game mode.
        if (mbInGame)
            mbCounting = true;
        else
            mbCounting = false;
    }

    // player touch this
    public void CloseMap() {
        // Closing is ignored until the count ends.
        if (mbCounting)
            return;
        mPurpleCloudGroup.GetComponents<TweenPosition>()[1].enabled = true;
    }

    // after purple cloud tweening
    public void FinishClose() {
        // In MainGame, the game-over transition takes over; in any other scene, the map object
        // destroys itself.
        if (Application.loadedLevelName.Equals("MainGame"))
            InGameController.GetInstance().ShowGameOverTransition();
        else
            Destroy(this.gameObject);
    }
}
