/*
 * Starts the home scene and handles its buttons. Initialize turns the main canvas on once the
 * opening is over and starts a coroutine that waits until all eight cat sprite sets are loaded.
 * That coroutine then initializes the background, cats, carton and fever controller. A second
 * coroutine waits for the background to be ready, resumes or advances the tutorial, and finally
 * calls the caller's callback. The menu buttons save the cat list, play a tap sound, call
 * inAd.CountUp and fade to another scene.
 */
using UnityEngine;
using System.Collections;

public class HomeController : MonoBehaviour
{
    [SerializeField] private HomeTutorialController homeTutorialController;
    [SerializeField] private ManyCatsController manyCatsController;
    [SerializeField] private Carton carton;
    [SerializeField] private GameObject reviewButton;
    [SerializeField] private GameObject homeUI;
    [SerializeField] private BackGround backGround;
    [SerializeField] private FeverController feverController;
    [SerializeField] private FeverLogoController feverLogoController;
    [SerializeField] private Transform sharePrefab;
    [SerializeField] private Canvas mainCanvas;

    private AdfurikunMoviePlayer moviePlayer;
    private NDUserData ndUserData;
    private SePlayer sePlayer;
    private SceneChanger sceneChanger;
    private InAd inAd;

    private const int shareCatID = 36;

    public HomeController()
    {
    }

    public void Initialize(FinishInitializeDelegate finishCallback)
    {
        ndUserData = NDUserData.Instance;
         
        moviePlayer = AdfurikunMovieRewardUtility.instance as AdfurikunMoviePlayer; 
        inAd = InAd.Instance;

        //Canvas有効化
        mainCanvas.enabled = (Constants.TutorialState.Opening_End <= ndUserData.GetTutorialState());

        StartCoroutine(StartupCoroutine(finishCallback));
    }

    private IEnumerator StartupCoroutine(FinishInitializeDelegate finishCallback)
    {
        // Polls every frame; nothing below runs until all eight load flags are true.
        while (!(CatsData.isFinishLoadSprite_SmallAnim
            && CatsData.isFinishLoadSprite_SmallThumb
            && CatsData.isFinishLoadSprite_SmallAdd1Anim
            && CatsData.isFinishLoadSprite_SmallAdd1Thumb
            && CatsData.isFinishLoadSprite_MediumAnim
            && CatsData.isFinishLoadSprite_MediumThumb
            && CatsData.isFinishLoadSprite_LargeAnim
            && CatsData.isFinishLoadSprite_LargeThumb)
            )
        {
            yield return new WaitForEndOfFrame();
        }
        backGround.Initialize();
        homeUI.SetActive(true);

        //GameObjectの表示前に色々する処理は、ここに置く
        
        if (ndUserData.GetUnlockLocation() >= 3)
        {
            // The review button appears once three or more locations are unlocked, and only until
            // it has been pressed.
            if (!ndUserData.GetPushedReviewButton())
            {
                reviewButton.SetActive(true);
            }
        }

        sePlayer = SePlayer.Instance;
        sceneChanger = SceneChanger.Instance;
        manyCatsController.Initialize();
        carton.Initialize();
        // Runs after manyCatsController.Initialize, since FeverController.Initialize may call
        // SetFever on it for a resumed fever.
        feverController.Initialize();

        StartCoroutine(HomeObjectInit(finishCallback));
    }

    private IEnumerator HomeObjectInit(FinishInitializeDelegate finishCallback)
    {
        // Waits for the background to report it is ready before the tutorial is run.
        while (!backGround.isPreparation)
        {
            yield return new WaitForEndOfFrame();
        }

        if (ndUserData.GetTutorialState() != Constants.TutorialState.Tutorial_End)
        {
            homeTutorialController.RunTutorial();
        }

        // The end states of tutorial steps 4 and 7 become the start of steps 5 and 8 here, so
        // those steps begin when the player returns home.
        switch (ndUserData.GetTutorialState())
        {
            case Constants.TutorialState.Tutorial_4_ReinfCat_End:
                ndUserData.SetTutorialState(Constants.TutorialState.Tutorial_5_NewCat_Start);
                homeTutorialController.RunTutorial();
                break;
            case Constants.TutorialState.Tutorial_7_ReinfForest_End:
                ndUserData.SetTutorialState(Constants.TutorialState.Tutorial_8_Fever_Start);
                homeTutorialController.RunTutorial();
                break;
            default:
                break;
        }

        // 終了コールバックが指定されていれば呼ぶ
        if (finishCallback != null)
            finishCallback();
    }

    public void OnPressReinforcementButton()
    {
        // Each scene change saves the cat list before leaving.
        manyCatsController.SaveList();
        sePlayer.Play("Sounds/Se/button_tap/button03b");
        inAd.CountUp();      
        sceneChanger.Next("ReinfMenu", null, true, new FadeSceneTransition(SceneTransition.Mode.Auto));
    }

    public void OnPressBookButton()
    {
        manyCatsController.SaveList();
        sePlayer.Play("Sounds/Se/button_tap/button03b");
        inAd.CountUp();
        sceneChanger.Next("PictBook", null, true, new FadeSceneTransition(SceneTransition.Mode.Auto));
    }

    public void OnPressShareButton()
    {
        sePlayer.Play("Sounds/Se/button_tap/button03b");
        // Spawns the share prefab at the origin. FeverController reads Share.isShare each frame to
        // react to a share.
        Instantiate(sharePrefab, Vector3.zero, Quaternion.identity); 
    }

    public void OnPressSettingsButton()
    {
        manyCatsController.SaveList();
        sePlayer.Play("Sounds/Se/button_tap/button03b");
        inAd.CountUp();
        sceneChanger.Next("Settings", null, true, new FadeSceneTransition(SceneTransition.Mode.Auto));
    }

    public void OnPressMovieButton()
    {
        // Plays a reward movie and passes carton.RecoveryMagic to the movie player.
        moviePlayer.PlayMovie(carton.RecoveryMagic); 
    }
    
    public void OnPressReviewButton()
    {
        //URLを記載
        string url = "https://review.example/app";

        Application.OpenURL(url);
        NDUserData ndUserData = NDUserData.Instance;
        // Grants cat 36 and opens its new-cat window only if it is not already in the book. The
        // button is hidden and marked as pressed either way.
        if(!ndUserData.GetCatBookInfo().ContainsKey(shareCatID))
        {
            ndUserData.SetCatBookInfo(shareCatID);
            ndUserData.AddAcquisitionCatCount(shareCatID);

            manyCatsController.GetWindow().StartNewWindow(shareCatID);
        }
        reviewButton.SetActive(false);
        ndUserData.SetPushedReviewButton(true);
    }

    /// <summary>
    /// Called by HomeObjectInit once startup is complete; the callback may be null.
    /// </summary>
    public delegate void FinishInitializeDelegate();
}
