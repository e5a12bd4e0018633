/*
 * Receiver for the reinforcement book scene, which has a single close button that returns to Home.
 */
using UnityEngine;

public class ReinforcementBookSceneEventReceiver : MonoBehaviour , ISceneAwakeHandler {

	private SePlayer sePlayer;
	private SceneChanger sceneChanger;
	private InAd inAd;

	/// <summary>
	/// シーン初回起動初期化
	/// </summary>
	public void SceneAwake(SceneArguments args, SceneHistory history, SceneTransition transition) {
		sePlayer = SePlayer.Instance;
		sceneChanger = SceneChanger.Instance;
		inAd = InAd.Instance;
	}

	public void OnPressCloseButton() {
		sePlayer.Play("Sounds/Se/button_tap/button03b");
		// The ad counter goes up before the stack is cleared and Home is queued with no history
		// and a Manual fade.
		inAd.CountUp();
		sceneChanger.ClearStack();
		sceneChanger.Next("Home",null ,false
				,new FadeSceneTransition(SceneTransition.Mode.Manual));
	}
}
