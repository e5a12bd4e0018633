/*
 * Runs the home screen's fever cycle as a per-frame state machine saved through NDUserData. A
 * timed random roll, or the first share of a day, shows a butterfly. Tapping the butterfly plays
 * the logo and a white flash, and the fever then counts down before returning to normal.
 * Initialize must run before Update drives the states, since isPreparation gates them and
 * Initialize restores the saved state, timer and butterfly direction. The whiteout fade runs
 * alongside the states: at full opacity it swaps the background and music to match the state, then
 * fades out. Tutorial steps 8_Fever_1 to 8_Fever_6 push a scripted path through the same states.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

public class FeverController : MonoBehaviour
{
    [SerializeField] private HomeTutorialController homeTutorialController;
    [SerializeField] private FeverMove feverMove;
    [SerializeField] private FeverLogoController feverLogoController;
    [SerializeField] private GameObject butterflyObj;
    [SerializeField] private ManyCatsController manyCatsController;

    [SerializeField] private GameObject FeverFlash;
    [SerializeField] private GameObject FeverCloud;

    [SerializeField] private GameObject whiteoutObj;

    [SerializeField] private GameObject NormalBG;
    [SerializeField] private GameObject FeverBG;

    [SerializeField] private GameObject NewWindow;
    [SerializeField] private GameObject FeverStartImage;

    [SerializeField] private GameObject ShareMessage_Home;
    [SerializeField] private GameObject ShareMessage_NewWindow;

    /// <summary>
    /// Saved as an int through SetFeverState after transitions and cast back in Initialize, so the
    /// enum order must match the stored values.
    /// </summary>
    private FeverState currentFeverState;
    private enum FeverState
    {
        NotFever,
        AppearanceFeverObject,
        FeverStart,
        FeverDoing,
    }
    /// <summary>
    /// Stored as 0 or 1 through SetFeverButterflyDirecton and cast back in Initialize, so a reload
    /// keeps the flight direction.
    /// </summary>
    private ButterflyDirection direction;
    private enum ButterflyDirection
    {
        Left = 0,
        Right = 1,
    }

    private whiteoutState currentWhiteoutState;
    private enum whiteoutState
    {
        fadeIn,
        fadeOut,
    }

    /// <summary>
    /// Cached from the butterfly's starting localScale; only x is overwritten to mirror it, so y
    /// and z keep their original values.
    /// </summary>
    private Vector3 scale;
    /// <summary>
    /// Seconds until the next random roll in NotFever. It is reset to CheckTime after each roll, or
    /// to FeverAppearanceTime after a share brings the butterfly.
    /// </summary>
    private float currentCheckTime;
    private const float CheckTime = 20.0f;
    private const float FeverAppearanceTime = 20.0f;
    private const float EndPosRight = 400;
    private const float EndPosLeft = -400;
    /// <summary>
    /// Seconds left in the running fever, loaded from NDUserData in Initialize and refilled to
    /// FeverTime when a fever ends.
    /// </summary>
    private float rimitTime;
    private const float FeverTime = 15.0f;
    /// <summary>
    /// Int direction codes handed to FeverMove.SetMoveDirection; they match the enum's 0 and 1.
    /// </summary>
    private const int Left = 0;
    private const int Right = 1;
    private NDUserData ndUserData;
    private BgmPlayer bgmPlayer;
    private SePlayer sePlayer;

    private Image whiteoutObjImage;
    /// <summary>
    /// While true, Update advances the whiteout fade each frame; FadeOut clears it once the image
    /// is transparent.
    /// </summary>
    private bool activateWhiteout;
    /// <summary>
    /// False until Initialize finishes, so Update skips the state machine before the references are
    /// set.
    /// </summary>
    private bool isPreparation;

    public FeverController()
    {
    }

    public void Initialize()
    {
        ndUserData = NDUserData.Instance;
        bgmPlayer = BgmPlayer.Instance;
        sePlayer = SePlayer.Instance;

        // Restores the state saved before the scene was left; a visible butterfly or a running
        // fever is shown again below.
        currentFeverState = (FeverState)ndUserData.GetFeverState();

        Debug.Log("" + currentFeverState);

        rimitTime = ndUserData.GetFeverTimer();
        currentCheckTime = CheckTime;

        if (currentFeverState == FeverState.AppearanceFeverObject)
        {
            butterflyObj.SetActive(true);
        }
        if (currentFeverState == FeverState.FeverDoing)
        {
            manyCatsController.SetFever(true);
        }
        // The share hint is shown only after the tutorial and only when nothing has been shared
        // yet today. CheckOnlyShareToday reads the date without recording it.
        if(ndUserData.GetTutorialState() == Constants.TutorialState.Tutorial_End)
        {
            ShareMessage_Home.SetActive(CheckOnlyShareToday());
            ShareMessage_NewWindow.SetActive(CheckOnlyShareToday());
        }
        else
        {
            ShareMessage_Home.SetActive(false);
            ShareMessage_NewWindow.SetActive(false);
        }

        direction = (ButterflyDirection)ndUserData.GetFeverButterflyDirection();

        scale = butterflyObj.transform.localScale;
        whiteoutObj.SetActive(false);
        FeverStartImage.SetActive(false);
        currentWhiteoutState = whiteoutState.fadeIn;
        whiteoutObjImage = whiteoutObj.GetComponent<Image>();
        // Puts the right background in place for the restored state at once. For FeverStart or
        // FeverDoing the returned true also turns on the fade handling in Update.
        activateWhiteout = WhiteoutInitialize();
        isPreparation = true;

        Debug.Log("" + rimitTime);
    }

    /// <summary>
    /// Returns true for FeverStart and FeverDoing after switching to the fever background; every
    /// other state gets the normal background and false.
    /// </summary>
    private bool WhiteoutInitialize()
    {
        switch(currentFeverState)
        {
            case FeverState.FeverStart:
            case FeverState.FeverDoing:
                ChangeBGtoFever();
                return true;
            default:
                ChangeBGtoNormal();
                return false;
        }
    }

    void Update()
    {
        if(isPreparation)
        {
            switch (currentFeverState)
            {
                case FeverState.NotFever:
                    NotFever();
                    break;
                case FeverState.AppearanceFeverObject:
                    FeverAppearance();
                    break;
                case FeverState.FeverStart:
                    FeverStart();
                    break;
                case FeverState.FeverDoing:
                    FeverDoing();
                    break;
                default:
                    break;
            }
            // Runs after the state step, so a state change made this frame is seen by FadeIn when
            // it picks the background.
            if (activateWhiteout)
            {
                switch (currentWhiteoutState)
                {
                    case whiteoutState.fadeIn:
                        FadeIn();
                        break;
                    case whiteoutState.fadeOut:
                        FadeOut();
                        break;
                    default:
                        break;
                }
            }
        }
        // Checked every frame whatever isPreparation is.
        CheckShareFever();
    }

    /// <summary>
    /// Counts currentCheckTime down each frame. When it reaches zero after the tutorial, a roll of
    /// RandomUtility.GetRandom(100) below 20 moves to AppearanceFeverObject. With CheckTime at 20
    /// s, a roll happens about every 20 seconds of NotFever.
    /// </summary>
    private void NotFever()
    {
        if (currentCheckTime <= 0.0f)
        {
            if ((ndUserData.GetTutorialState() == Constants.TutorialState.Tutorial_End) && (RandomUtility.GetRandom(100) < 20))
            {
                currentFeverState = FeverState.AppearanceFeverObject;
                ndUserData.SetFeverState((int)currentFeverState);
                Debug.Log("" + currentFeverState);

                // Picks the flight direction, saves it so a reload restores it, and passes the
                // matching int code to FeverMove.
                int NowDirection = RandomUtility.GetRandom(2);

                if (NowDirection == 0)
                {
                    direction = ButterflyDirection.Left;
                    ndUserData.SetFeverButterflyDirecton((int)direction);
                    feverMove.SetMoveDirection(Left);
                }
                else
                {
                    direction = ButterflyDirection.Right;
                    ndUserData.SetFeverButterflyDirecton((int)direction);
                    feverMove.SetMoveDirection(Right);
                }
            }
            // The timer restarts whether or not the roll succeeded, so the next check comes
            // CheckTime seconds later.
            currentCheckTime = CheckTime;
        }

        // Tutorial step 8_Fever_1 forces a left-moving butterfly each frame, saves that state and
        // clears every cat on screen.
        if (ndUserData.GetTutorialState() == Constants.TutorialState.Tutorial_8_Fever_1)
        {
            if (currentFeverState != FeverState.AppearanceFeverObject)
            {
                currentFeverState = FeverState.AppearanceFeverObject;
            }
            if (manyCatsController.catsList.Count > 0)
            {
                manyCatsController.DeleteAllCat();
            }
            ndUserData.SetFeverState((int)currentFeverState);
            Debug.Log("" + currentFeverState);
            direction = ButterflyDirection.Left;
            feverMove.SetMoveDirection(Left);
        }
        // Reaching step 8_Fever_6 while back in NotFever means the tutorial fever is over, so the
        // tutorial moves on to 8_Fever_End.
        if (ndUserData.GetTutorialState() == Constants.TutorialState.Tutorial_8_Fever_6)
        {
            ndUserData.SetTutorialState(Constants.TutorialState.Tutorial_8_Fever_End);
            homeTutorialController.RunTutorial();
        }

        currentCheckTime -= Time.deltaTime;
    }

    /// <summary>
    /// Each frame this mirrors the butterfly to match its direction, pauses it for the tutorial
    /// once it passes the centre, and ends the appearance when it leaves the band from -400 to 400.
    /// </summary>
    private void FeverAppearance()
    {
        if (direction == ButterflyDirection.Left)
        {
            // A negative x scale mirrors the sprite for a left-moving flight.
            scale.x = -1;
            butterflyObj.transform.localScale = scale;
        }
        else
        {
            scale.x = 1;
            butterflyObj.transform.localScale = scale;
        }

        if (ndUserData.GetTutorialState() == Constants.TutorialState.Tutorial_8_Fever_1)
        {
            // During step 8_Fever_1, crossing x = 0 stops the butterfly if it is still moving and
            // advances the tutorial to 8_Fever_2.
            if (butterflyObj.transform.localPosition.x < 0)
            {
                ndUserData.SetTutorialState(Constants.TutorialState.Tutorial_8_Fever_2);
                if (feverMove.GetMoveFlg())
                {
                    feverMove.MoveFlgChange();
                }
                homeTutorialController.RunTutorial();
            }
        }

        // For example, a butterfly at x = 401 or x = -401 is outside the band. Its movement is
        // reset and the state returns to NotFever without a fever.
        if ((butterflyObj.transform.localPosition.x < EndPosLeft) || (butterflyObj.transform.localPosition.x > EndPosRight))
        {
            butterflyObj.GetComponent<FeverMove>().Reset();
            currentFeverState = FeverState.NotFever;
            ndUserData.SetFeverState((int)currentFeverState);
            Debug.Log("" + currentFeverState);
        }
    }

    /// <summary>
    /// Stops the butterfly if it is still moving, hides it, then starts the logo and whiteout
    /// sequence.
    /// </summary>
    public void OnPressFeverObj()
    {
        Debug.Log("Start Fever!!");

        if (!feverMove.GetMoveFlg())
        {
            feverMove.MoveFlgChange();
        }
        butterflyObj.SetActive(false);
        // デバッグメニューから出した蝶でも、白飛びの背景がフィーバーに切り替わるように
        currentFeverState = FeverState.AppearanceFeverObject;

        StartCoroutine(OnPressFeverObjCoroutine());

    }

    /// <summary>
    /// Plays the sound, starts the logo and turns on the whiteout. It then waits frame by frame
    /// until the logo reports it is gone, and only then enters FeverStart and resets the
    /// butterfly's movement.
    /// </summary>
    private IEnumerator OnPressFeverObjCoroutine()
    {
        sePlayer.Play("Sounds/Se/swipe_recovery/chorus_of_angels2", 0.8f);

        feverLogoController.StartLogoAnim();
        whiteoutObj.SetActive(true);
        activateWhiteout = true;

        // While this waits, the state is still AppearanceFeverObject. If the fade reaches full
        // opacity now, FadeIn switches to the fever background.
        while (feverLogoController.getIsAppear())
        {
            yield return new WaitForEndOfFrame();
        }

        currentFeverState = FeverState.FeverStart;
        ndUserData.SetFeverState((int)currentFeverState);
        Debug.Log("" + currentFeverState);
        butterflyObj.GetComponent<FeverMove>().Reset();
    }

    /// <summary>
    /// Adds 0.04 to alpha each frame, so going from 0 to 1 takes about 25 frames. At full opacity
    /// the background follows the state: AppearanceFeverObject gives fever and NotFever gives
    /// normal. A 0.5 s wait then switches to fading out.
    /// </summary>
    private void FadeIn()
    {
        if (whiteoutObjImage.color.a >= 1.0f)
        {
            switch (currentFeverState)
            {
                case FeverState.AppearanceFeverObject:
                    ChangeBGtoFever();
                    break;
                case FeverState.NotFever:
                    ChangeBGtoNormal();
                    break;
                default:
                    break;
            }
            StartCoroutine(WaitFadeOutCoroutine());
        }
        whiteoutObjImage.color += new Color(0, 0, 0, 0.04f);
    }

    private IEnumerator WaitFadeOutCoroutine()
    {
        yield return new WaitForSeconds(0.5f);

        currentWhiteoutState = whiteoutState.fadeOut;
    }

    /// <summary>
    /// Takes 0.04 off alpha each frame. At or below 0 the overlay is hidden, fade handling stops,
    /// and the next fade starts from fadeIn again.
    /// </summary>
    private void FadeOut()
    {
        if (whiteoutObjImage.color.a <= 0.0f)
        {
            whiteoutObj.SetActive(false);
            activateWhiteout = false;
            currentWhiteoutState = whiteoutState.fadeIn;
        }
        whiteoutObjImage.color += new Color(0, 0, 0, -0.04f);
    }

    /// <summary>
    /// Acts only when NormalBG is not already at sibling index 1, so repeated calls don't restart
    /// the music. Swapping the two indices draws the chosen background after, and so over, the
    /// other.
    /// </summary>
    private void ChangeBGtoNormal()
    {
        if (NormalBG.transform.GetSiblingIndex() != 1)
        {
            NormalBG.transform.SetSiblingIndex(1);
            FeverBG.transform.SetSiblingIndex(0);

            if (FeverFlash.activeSelf)
            {
                FeverFlash.SetActive(false);
            }
            if (FeverCloud.activeSelf)
            {
                FeverCloud.SetActive(false);
            }
            
            // Locations up to 6 play one normal track and higher locations play another.
            if(ndUserData.GetCurrentLocation() <= 6)
            {
                bgmPlayer.Swap("Sounds/Bgm/stage1-5/tsukiyonoayatsutriningyou", true);
            }
            else
            {
                bgmPlayer.Swap("Sounds/Bgm/stage6-10/shizukanarunatsunopulse1", true);
            }
        }
    }

    private void ChangeBGtoFever()
    {
        if (FeverBG.transform.GetSiblingIndex() != 1)
        {
            NormalBG.transform.SetSiblingIndex(0);
            FeverBG.transform.SetSiblingIndex(1);

            if (!FeverFlash.activeSelf)
            {
                FeverFlash.SetActive(true);
            }
            if (!FeverCloud.activeSelf)
            {
                FeverCloud.SetActive(true);
            }
            
            bgmPlayer.Swap("Sounds/Bgm/fever/yuuhinoodori", true);
        }
    }

    /// <summary>
    /// After the tutorial, FeverStartCoroutine enters FeverDoing after 0.05 s. During the tutorial,
    /// FeverTutorialCoroutine closes the logo and the tutorial step decides when FeverDoing begins.
    /// </summary>
    private void FeverStart()
    {
        if (ndUserData.GetTutorialState() == Constants.TutorialState.Tutorial_End)
        {
            StartCoroutine(FeverStartCoroutine());
        }
        else
        {
            StartCoroutine(FeverTutorialCoroutine());
        }
    }

    private IEnumerator FeverStartCoroutine()
    {
        yield return new WaitForSeconds(0.05f);

        currentFeverState = FeverState.FeverDoing;
        ndUserData.SetFeverState((int)currentFeverState);

        manyCatsController.SetFever(true);
    }

    private IEnumerator FeverTutorialCoroutine()
    {
        yield return new WaitForSeconds(0.05f);
        feverLogoController.ExitLogoState();

        // Step 8_Fever_4 advances to 8_Fever_5. The state moves to FeverDoing only at 8_Fever_6,
        // and that move is not saved to NDUserData.
        if (ndUserData.GetTutorialState() == Constants.TutorialState.Tutorial_8_Fever_4)
        {
            ndUserData.SetTutorialState(Constants.TutorialState.Tutorial_8_Fever_5);
            homeTutorialController.RunTutorial();
        }
        if (ndUserData.GetTutorialState() == Constants.TutorialState.Tutorial_8_Fever_6)
        {
            currentFeverState = FeverState.FeverDoing;
        }

        manyCatsController.SetFever(true);
    }

    /// <summary>
    /// Counts rimitTime down only while NewWindow is closed, so the fever pauses while that window
    /// is open. For example, after 15 s the timer reaches 0: the state returns to NotFever, cats
    /// leave fever mode, and the whiteout runs, where FadeIn picks the normal background. The timer
    /// is then refilled to 15.
    /// </summary>
    private void FeverDoing()
    {
        if (!NewWindow.activeSelf)
        {
            rimitTime -= Time.deltaTime;
        }

        if (rimitTime <= 0)
        {
            currentFeverState = FeverState.NotFever;
            ndUserData.SetFeverState((int)currentFeverState);
            Debug.Log("" + currentFeverState);
            manyCatsController.SetFever(false);
            whiteoutObj.SetActive(true);
            activateWhiteout = true;
            rimitTime = FeverTime;
        }
        // Saved every frame so a scene change resumes with the time that is left.
        ndUserData.SetFeverTimer(rimitTime);
    }

    private void CheckShareFever()
    {
        if (Share.isShare)
        {
            Debug.Log("***Push ShareButton!***");
            Share.isShare = false;
            
            // Only the first share of a calendar day summons the butterfly; an already visible
            // butterfly or a running fever does not use up the day.
            if (currentFeverState == FeverState.NotFever && CheckingShareToday())
            {
                currentFeverState = FeverState.AppearanceFeverObject;
                ndUserData.SetFeverState((int)currentFeverState);
                Debug.Log("" + currentFeverState);
                butterflyObj.SetActive(true);
                // Resets the random-check timer to FeverAppearanceTime; NotFever counts it down
                // again once this appearance ends.
                currentCheckTime = FeverAppearanceTime;
            }
        }
    }

    /// <summary>
    /// Returns true and records today only when the last share is earlier than today's local
    /// midnight. A second call on the same day returns false.
    /// </summary>
    private bool CheckingShareToday()
    {
        DateTime todayTimeStampInDay = DateTime.Today;
        if (ndUserData.GetLastShareDateTime() < todayTimeStampInDay)
        {
            ndUserData.SetLastShareDateTime(todayTimeStampInDay);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Uses the same date test as CheckingShareToday but saves nothing, so the share hint can be
    /// shown without using up the day.
    /// </summary>
    private bool CheckOnlyShareToday()
    {
        DateTime todayTimeStampInDay = DateTime.Today;
        if (ndUserData.GetLastShareDateTime() < todayTimeStampInDay)
        {
            return true;
        }
        return false;
    }
}
