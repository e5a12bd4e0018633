/*
 * Points one pooled arrow at the cat button or the forest button when the stored tutorial state is
 * at the start of the matching step. RunTutorial reads the state for each case, and since the
 * state holds one value, at most one arrow is made per call. The arrow is parented with
 * worldPositionStays false, and its local scale and position are then reset before aiming.
 */
using UnityEngine;

public class ReinfMenuTutorialController : MonoBehaviour
{
	[SerializeField]
	private GameObject tutorialArrowPrefab;
	[SerializeField]
	private RectTransform arrowParentRectTransform;
	[SerializeField]
	private RectTransform forestButtonRectTransform;
	[SerializeField]
	private RectTransform catButtonRectTransform;

	private GameObjectPool arrowGOPool;
	private TutorialArrow[] arrowArray;

	private NDUserData ndUserData;

	private void Awake()
	{
		this.ndUserData = NDUserData.Instance;

		this.arrowGOPool = new GameObjectPool(tutorialArrowPrefab, 1);
	}

	public void RunTutorial()
	{
		if (ndUserData.GetTutorialState() == Constants.TutorialState.Tutorial_4_ReinfCat_Start)
		{
			this.arrowArray = this.CreateArrow(1);
			this.arrowArray[0].transform.SetParent(this.arrowParentRectTransform, false);
			this.arrowArray[0].transform.localScale = Vector3.one;
			this.arrowArray[0].transform.localPosition = Vector3.zero;
			// Offset (-300, 50) puts the arrow left of and above the button, facing right toward
			// it.
			this.arrowArray[0].SetArrowToPoint(this.catButtonRectTransform, new Vector2(-300, 50), TutorialArrow.Direction.Right);
			this.arrowArray[0].gameObject.SetActive(true);
		}

		if (ndUserData.GetTutorialState() == Constants.TutorialState.Tutorial_7_ReinfForest_Start)
		{
			this.arrowArray = this.CreateArrow(1);
			this.arrowArray[0].transform.SetParent(this.arrowParentRectTransform, false);
			this.arrowArray[0].transform.localScale = Vector3.one;
			this.arrowArray[0].transform.localPosition = Vector3.zero;
			this.arrowArray[0].SetArrowToPoint(this.forestButtonRectTransform, new Vector2(-300, 50), TutorialArrow.Direction.Right);
			this.arrowArray[0].gameObject.SetActive(true);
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
	/// A null array is ignored; nulling the ref parameter clears the field passed in.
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
