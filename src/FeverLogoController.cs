/*
 * Plays the fever logo animation and exposes isAppear so FeverController can wait for it to
 * finish. Update polls the animator's layer-0 state and hides the logo once normalizedTime reaches
 * 1. StartLogoAnim restarts this by running Initialize again, and it also moves the tutorial from
 * 8_Fever_3 to 8_Fever_4.
 */
using UnityEngine;
using System.Collections;

public class FeverLogoController : MonoBehaviour
{
    [SerializeField] private HomeTutorialController homeTutorialController;
    [SerializeField] private FeverController feverController;
    [SerializeField] private GameObject feverLogo;
    private Animator logoAnim;
    private AnimatorStateInfo logoAnimState;
    private NDUserData ndUserData;
    private bool isAppear;
    private bool isPreparation;

    public FeverLogoController()
    {
    }

    public void Initialize()
    {
        ndUserData = NDUserData.Instance;
        logoAnim = feverLogo.GetComponent<Animator>();
        isAppear = true;
        logoAnimState = logoAnim.GetCurrentAnimatorStateInfo(0);
        feverLogo.SetActive(true);
        isPreparation = true;
    }

    public void StartLogoAnim()
    {
        Initialize();
        feverLogo.SetActive(true);

        if (ndUserData.GetTutorialState() == Constants.TutorialState.Tutorial_8_Fever_3)
        {
            ndUserData.SetTutorialState(Constants.TutorialState.Tutorial_8_Fever_4);
            homeTutorialController.RunTutorial();
        }
    }

    public void ExitLogoState()
    {
        isAppear = false;
    }

    void Update()
    {
        if(isPreparation)
        {
            if(isAppear)
            {
                // A normalizedTime of 1.0 means one full pass of the current state. The state info
                // is refreshed each frame until then, so this test reads the value fetched on the
                // previous frame.
                if(logoAnimState.normalizedTime >= 1.0f)
                {
                    feverLogo.SetActive(false);
                    ExitLogoState();
                }
                else
                {
                    logoAnimState = logoAnim.GetCurrentAnimatorStateInfo(0);
                }
            }
        }
    }

    private void Exit()
    {
        StartCoroutine(WaitCoroutine());
    }

    /// <summary>
    /// Ends the logo 1.25 s after this coroutine starts.
    /// </summary>
    private IEnumerator WaitCoroutine()
    {
        yield return new WaitForSeconds(1.25f);
        ExitLogoState();
    }

    public bool getIsAppear()
    {
        return isAppear;
    }
}
