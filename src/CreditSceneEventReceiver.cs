/*
 * Credit scene receiver: SceneAwake takes the sound and scene-change singletons, and the back and
 * close buttons each play a tap sound before queuing a change.
 */
using UnityEngine;

public class CreditSceneEventReceiver : MonoBehaviour ,ISceneAwakeHandler{

	private SePlayer sePlayer;
	private SceneChanger sceneChanger;

	/// <summary>
	/// シーン初回起動初期化
	/// </summary>
	public void SceneAwake(SceneArguments args, SceneHistory history, SceneTransition transition) {
		sePlayer = SePlayer.Instance;
		sceneChanger = SceneChanger.Instance;
	}


	public void OnPressPrevButton()	{
		sePlayer.Play("Sounds/Se/button_tap/button03b");
		sceneChanger.Prev(new FadeSceneTransition(SceneTransition.Mode.Auto));
	}

	public void OnPressCloseButton() {
		sePlayer.Play("Sounds/Se/button_tap/button03b");
		// Clearing the stack before an unstacked Next means Home opens with nothing to go back to.
		// The Manual fade waits for Home to resume it.
		sceneChanger.ClearStack();
		sceneChanger.Next("Home", null, false, new FadeSceneTransition(SceneTransition.Mode.Manual));
	}
}
