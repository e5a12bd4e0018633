/*
 * Keeps a Button clickable during the tutorial only while the stored tutorial state is one listed
 * in UnlockStateArray. Start turns the component off once the tutorial has ended, so Update stops
 * polling and the button keeps whatever interactable value it had.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialButtonLocker : MonoBehaviour
{
	// ボタンがインタラクティブ状態になるチュートリアルを指定する
	public Constants.TutorialState[] UnlockStateArray;

	private Button		button;
	private NDUserData	ndUserData;

	private void Awake()
	{
		this.button = GetComponent<Button>();
		this.ndUserData = NDUserData.Instance;
	}

	private void Start()
	{
		this.enabled = IsTutorial();
	}

	private void Update()
	{
		this.UpdateInteractable();
	}

	private bool IsTutorial()
	{
		return this.ndUserData.GetTutorialState() != Constants.TutorialState.Tutorial_End;
	}

	private void UpdateInteractable()
	{
		bool interactable = true;

		if (ndUserData.GetTutorialState() != Constants.TutorialState.Tutorial_End)
		{
			// Array.IndexOf returns -1 when the state is not listed, which locks the button.
			interactable = (System.Array.IndexOf(this.UnlockStateArray, ndUserData.GetTutorialState()) != -1);
		}
		else if (ndUserData.GetTutorialState() > Constants.TutorialState.Tutorial_0_Start && ndUserData.GetTutorialState() < Constants.TutorialState.Tutorial_End)
		{
			interactable &= (System.Array.IndexOf(this.UnlockStateArray, ndUserData.GetTutorialState()) != -1);
		}

		if (interactable != button.interactable)
		{
			button.interactable = interactable;
		}
	}
}
