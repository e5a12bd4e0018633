/*
 * Drives the cat-enhancing step of the tutorial with one pooled arrow. CreatedList points the
 * arrow at the Level2 button inside the cat list cell, and OpenDetail moves that same arrow to the
 * cat window's OK button. LevelUp removes the arrow, advances the stored tutorial state to its end
 * value and shows a message; once the message closes, a fresh arrow points up at the exit button.
 * Every public step does nothing unless the state is still at the start value, so calls after
 * LevelUp are ignored.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ReinfCatTutorialController : MonoBehaviour
{
	[SerializeField]
	private GameObject tutorialArrowPrefab;
	[SerializeField]
	private RectTransform arrowParentRectTransform;
	[SerializeField]
	private TutorialMessageBox messageBox;
	[SerializeField]
	private Image touchScreenImage;
	[SerializeField]
	private RectTransform exitButtonRectTransform;

	/// <summary>
	/// Source of arrow instances: CreateArrow takes arrows from it and DeleteArrow hands them back.
	/// </summary>
	private GameObjectPool	arrowGOPool;
	private TutorialArrow[]	arrowArray;

	private NDUserData	ndUserData;

	private void Awake()
	{
		this.ndUserData = NDUserData.Instance;

		this.arrowGOPool = new GameObjectPool(tutorialArrowPrefab, 1);
	}

	public void CreatedList()
	{
		Constants.TutorialState state = this.ndUserData.GetTutorialState();

		if (state != Constants.TutorialState.Tutorial_4_ReinfCat_Start)
		{
			return;
		}

		// 指定猫の方向を指す
		GameObject levelButton = GameObject.Find("/Canvas").transform.Find("CatListView/Contents/CatListCell(Clone)/LevelButtonList/Level2").gameObject;
		RectTransform levelButtonRect = levelButton.GetComponent<RectTransform>();

		// The arrow is parented under the arrow layer and its local transform is reset before
		// aiming, so the offset is applied in that layer's space.
		this.arrowArray = this.CreateArrow(1);
		this.arrowArray[0].transform.SetParent(arrowParentRectTransform);
		this.arrowArray[0].transform.localScale = Vector3.one;
		this.arrowArray[0].transform.localPosition = Vector3.zero;
		this.arrowArray[0].SetArrowToPoint(levelButtonRect, new Vector2(-125, 50), TutorialArrow.Direction.Right);
		this.arrowArray[0].gameObject.SetActive(true);
	}

	public void OpenDetail()
	{
		Constants.TutorialState state = this.ndUserData.GetTutorialState();

		if (state != Constants.TutorialState.Tutorial_4_ReinfCat_Start)
		{
			return;
		}

		GameObject okButton = GameObject.Find("/Canvas").transform.Find("CatWindow/Frame/Button/OkButton").gameObject;
		RectTransform okButtonRect = okButton.GetComponent<RectTransform>();

		// Reuses the arrow made in CreatedList, so that method must have run first in this state.
		this.arrowArray[0].SetArrowToPoint(okButtonRect, new Vector2(-200, 50), TutorialArrow.Direction.Right);
	}

	public void LevelUp()
	{
		Constants.TutorialState state = ndUserData.GetTutorialState();

		if (state != Constants.TutorialState.Tutorial_4_ReinfCat_Start)
		{
			return;
		}

		// Changing the state right after removing the arrow makes later OpenDetail and LevelUp
		// calls return early.
		this.DeleteArrow(ref arrowArray);

		ndUserData.SetTutorialState(Constants.TutorialState.Tutorial_4_ReinfCat_End);

		// Touch-screen image appears after one second unless the message has finished by then.
		this.StartCoroutine(this.WaitTouchScreenCoroutine());

		this.messageBox.SetMessage("ねこの魂に魔法をかけると\u3000もらえるNPがどんどん増えていくんじゃ", () =>
		{
			// Runs when the message box is dismissed, hiding the touch prompt the coroutine may
			// have shown.
			this.touchScreenImage.gameObject.SetActive(false);

			this.arrowArray = CreateArrow(1);
			this.arrowArray[0].transform.SetParent(arrowParentRectTransform);
			this.arrowArray[0].transform.localScale = Vector3.one;
			this.arrowArray[0].transform.localPosition = Vector3.zero;
			this.arrowArray[0].SetArrowToPoint(this.exitButtonRectTransform, new Vector2(-50, -130), TutorialArrow.Direction.Up);
			this.arrowArray[0].gameObject.SetActive(true);
		});
	}

	/// <summary>
	/// Turns the touch-screen image on after one second if it is still inactive and the message
	/// is still shown.
	/// </summary>
	private System.Collections.IEnumerator WaitTouchScreenCoroutine()
	{
		yield return new WaitForSeconds(1f);

		if (!this.touchScreenImage.gameObject.activeSelf && this.messageBox.gameObject.activeSelf)
		{
			this.touchScreenImage.gameObject.SetActive(true);
		}
	}

	private TutorialArrow[] CreateArrow(int count)
	{
		TutorialArrow[] arrows = new TutorialArrow[count];

		for (int i = 0; i < count; i++)
		{
			arrows[i] = arrowGOPool.NewObject().GetComponent<TutorialArrow>();
		}

		return arrows;
	}

	/// <summary>
	/// The ref parameter shadows the field, so setting it to null also clears the controller's
	/// reference; a null array is skipped.
	/// </summary>
	private void DeleteArrow(ref TutorialArrow[] arrowArray)
	{
		if (arrowArray != null)
		{
			for (int i = 0; i < arrowArray.Length; i++)
			{
				arrowGOPool.DeleteObject(arrowArray[i].gameObject);
			}

			arrowArray = null;
		}
	}
}
