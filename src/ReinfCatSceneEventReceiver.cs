/*
 * Cat reinforcement scene receiver: SceneAwake fetches singletons and initializes the serialized
 * list, and the buttons either go back one scene or close to Home.
 */
using UnityEngine;

public class ReinfCatSceneEventReceiver : MonoBehaviour ,ISceneAwakeHandler{

	private SePlayer	sePlayer;
	private SceneChanger sceneChanger;

	[SerializeField]
	private ReinfocementCatList reinfocementCatList;
	private InAd inAd;

	/// <summary>
	/// シーン初回起動初期化
	/// </summary>
	public void SceneAwake(SceneArguments args, SceneHistory history, SceneTransition transition) {
		sePlayer = SePlayer.Instance;
		sceneChanger = SceneChanger.Instance;
		reinfocementCatList.Initialize();
		inAd = InAd.Instance;
	}

	public void OnPressCloseButton() {
		sePlayer.Play("Sounds/Se/button_tap/button03b");
		// The ad counter is counted up only on close, not on back. The history is then cleared so
		// Home opens without a way back.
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
