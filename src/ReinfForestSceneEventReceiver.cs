/*
 * Forest reinforcement scene receiver: SceneAwake fetches singletons and initializes the
 * serialized list view, and the buttons go back one scene or close to Home.
 */
using UnityEngine;

public class ReinfForestSceneEventReceiver : MonoBehaviour ,ISceneAwakeHandler {

	private SePlayer sePlayer;
	[SerializeField]
	private ReinfocementForestListView listView;

	private SceneChanger sceneChanger;
	private InAd inAd;

	/// <summary>
	/// シーン初回起動初期化
	/// </summary>
	public void SceneAwake(SceneArguments args, SceneHistory history, SceneTransition transition) {
		sePlayer = SePlayer.Instance;
		sceneChanger = SceneChanger.Instance;
		listView.Initialize();
		inAd = InAd.Instance;
	}

	public void OnPressCloseButton() {
		sePlayer.Play("Sounds/Se/button_tap/button03b");
		// Only close counts up the ad counter. The stack is cleared before the unstacked Next, so
		// Home has no history.
		inAd.CountUp();
		sceneChanger.ClearStack();
		sceneChanger.Next("Home", null, false,
			new FadeSceneTransition(SceneTransition.Mode.Manual));
	}

	public void OnPrevButton() {
		sePlayer.Play("Sounds/Se/button_tap/button03b");
		sceneChanger.Prev(new FadeSceneTransition(SceneTransition.Mode.Auto));
	}
}
