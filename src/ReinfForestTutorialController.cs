using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the forest-strengthening tutorial step: arrow to a forest entry, then the detail OK
/// button, then the close button after remodelling.
/// </summary>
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
		Constants.TutorialState method_local_var_0 = this.ndUserData.GetTutorialState();

		// All entry points act only in state Tutorial_7_ReinfForest_Start.
		if (method_local_var_0 != Constants.TutorialState.Tutorial_7_ReinfForest_Start)
		{
			return;
		}

		// 指定の森の方向を指す
		GameObject method_local_var_1 = GameObject.Find("/Canvas").transform.Find("ForestListView/Content/Forest_2").gameObject;
		RectTransform method_local_var_2 = method_local_var_1.GetComponent<RectTransform>();

		this.arrowArray = this.CreateArrow(1);
		this.arrowArray[0].transform.SetParent(arrowParentRectTransform);
		this.arrowArray[0].transform.localScale = Vector3.one;
		this.arrowArray[0].transform.localPosition = Vector3.zero;
		this.arrowArray[0].SetArrowToPoint(method_local_var_2, new Vector2(-125, 50), TutorialArrow.Direction.Right);
		this.arrowArray[0].gameObject.SetActive(true);
	}

	public void OpenDetail()
	{
		Constants.TutorialState method_local_var_0 = this.ndUserData.GetTutorialState();

		if (method_local_var_0 != Constants.TutorialState.Tutorial_7_ReinfForest_Start)
		{
			return;
		}

		GameObject method_local_var_1 = GameObject.Find("/Canvas").transform.Find("ForestDetail/Frame/OKButton").gameObject;
		RectTransform method_local_var_2 = method_local_var_1.GetComponent<RectTransform>();

		// Moves the arrow made by CreatedList; that must have run before this.
		this.arrowArray[0].SetArrowToPoint(method_local_var_2, new Vector2(-200, 50), TutorialArrow.Direction.Right);
	}

	public void Remodel()
	{
		Constants.TutorialState method_local_var_0 = ndUserData.GetTutorialState();

		if (method_local_var_0 != Constants.TutorialState.Tutorial_7_ReinfForest_Start)
		{
			return;
		}

		this.DeleteArrow(ref arrowArray);

		// Advancing to End first makes later Remodel calls return early.
		ndUserData.SetTutorialState(Constants.TutorialState.Tutorial_7_ReinfForest_End);

		// Looked up by path at call time, so the close button must exist when this runs.
		GameObject method_local_var_1 = GameObject.Find("/Canvas").transform.Find("Frame/CloseButton").gameObject;
		RectTransform method_local_var_2 = method_local_var_1.GetComponent<RectTransform>();

		this.arrowArray = this.CreateArrow(1);
		this.arrowArray[0].transform.SetParent(arrowParentRectTransform);
		this.arrowArray[0].transform.localScale = Vector3.one;
		this.arrowArray[0].transform.localPosition = Vector3.zero;
		this.arrowArray[0].SetArrowToPoint(method_local_var_2, new Vector2(-50, -130), TutorialArrow.Direction.Up);
		this.arrowArray[0].gameObject.SetActive(true);
	}

	private TutorialArrow[] CreateArrow(int count)
	{
		TutorialArrow[] method_local_var_0 = new TutorialArrow[count];

		for (int method_local_var_1 = 0; method_local_var_1 < count; method_local_var_1++)
		{
			method_local_var_0[method_local_var_1] = arrowGOPool.NewObject().GetComponent<TutorialArrow>();
		}

		return method_local_var_0;
	}

	private void DeleteArrow(ref TutorialArrow[] arrowArray)
	{
		if (arrowArray != null)
		{
			for (int method_local_var_0 = 0; method_local_var_0 < arrowArray.Length; method_local_var_0++)
			{
				arrowGOPool.DeleteObject(arrowArray[method_local_var_0].gameObject);
			}

			arrowArray = null;
		}
	}
}
