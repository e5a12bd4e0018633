/*
 * Runs the forest-remodel step of the tutorial with one pooled arrow. CreatedList points the arrow
 * at the Forest_2 cell, and OpenDetail moves the same arrow to the forest detail OK button.
 * Remodel returns the arrow to the pool, advances the stored tutorial state to its end value and
 * points a new arrow up at the close button. Each step returns at once unless the state is still
 * at the start value, so the order is list, detail, remodel, and nothing repeats after Remodel.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReinfForestTutorialController : MonoBehaviour
{
	[SerializeField]
	private GameObject tutorialArrowPrefab;
	[SerializeField]
	private RectTransform arrowParentRectTransform;
	[SerializeField]
	private RectTransform exitButtonRectTransform;

	private GameObjectPool arrowGOPool;
	private TutorialArrow[] arrowArray;

	private NDUserData ndUserData;

	private void Awake()
	{
		this.ndUserData = NDUserData.Instance;

		this.arrowGOPool = new GameObjectPool(tutorialArrowPrefab, 1);
	}

	public void CreatedList()
	{
		Constants.TutorialState state = this.ndUserData.GetTutorialState();

		if (state != Constants.TutorialState.Tutorial_7_ReinfForest_Start)
		{
			return;
		}

		// 指定の森の方向を指す
		GameObject forestCell = GameObject.Find("/Canvas").transform.Find("ForestListView/Content/Forest_2").gameObject;
		RectTransform forestCellRect = forestCell.GetComponent<RectTransform>();

		this.arrowArray = this.CreateArrow(1);
		this.arrowArray[0].transform.SetParent(arrowParentRectTransform);
		this.arrowArray[0].transform.localScale = Vector3.one;
		this.arrowArray[0].transform.localPosition = Vector3.zero;
		this.arrowArray[0].SetArrowToPoint(forestCellRect, new Vector2(-125, 50), TutorialArrow.Direction.Right);
		this.arrowArray[0].gameObject.SetActive(true);
	}

	public void OpenDetail()
	{
		Constants.TutorialState state = this.ndUserData.GetTutorialState();

		if (state != Constants.TutorialState.Tutorial_7_ReinfForest_Start)
		{
			return;
		}

		GameObject okButton = GameObject.Find("/Canvas").transform.Find("ForestDetail/Frame/OKButton").gameObject;
		RectTransform okButtonRect = okButton.GetComponent<RectTransform>();

		// Reuses the arrow CreatedList made; without that earlier step there is no arrow to move.
		this.arrowArray[0].SetArrowToPoint(okButtonRect, new Vector2(-200, 50), TutorialArrow.Direction.Right);
	}

	public void Remodel()
	{
		Constants.TutorialState state = ndUserData.GetTutorialState();

		if (state != Constants.TutorialState.Tutorial_7_ReinfForest_Start)
		{
			return;
		}

		// The old arrow goes back to the pool before a new one is taken, so the screen keeps a
		// single arrow.
		this.DeleteArrow(ref arrowArray);

		ndUserData.SetTutorialState(Constants.TutorialState.Tutorial_7_ReinfForest_End);

		GameObject closeButton = GameObject.Find("/Canvas").transform.Find("Frame/CloseButton").gameObject;
		RectTransform closeButtonRect = closeButton.GetComponent<RectTransform>();

		this.arrowArray = this.CreateArrow(1);
		this.arrowArray[0].transform.SetParent(arrowParentRectTransform);
		this.arrowArray[0].transform.localScale = Vector3.one;
		this.arrowArray[0].transform.localPosition = Vector3.zero;
		// Offset (-50, -130) with Direction.Up places the arrow below and left of the close
		// button, pointing toward it.
		this.arrowArray[0].SetArrowToPoint(closeButtonRect, new Vector2(-50, -130), TutorialArrow.Direction.Up);
		this.arrowArray[0].gameObject.SetActive(true);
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
	/// Setting the ref parameter to null also clears the field passed in.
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
