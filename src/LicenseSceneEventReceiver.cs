/*
 * License scene receiver: SceneAwake takes the sound and scene-change singletons for the back and
 * close buttons.
 */
using UnityEngine;

public class LicenseSceneEventReceiver : MonoBehaviour ,ISceneAwakeHandler{

	private SePlayer sePlayer;
	private SceneChanger sceneChanger;

	/// <summary>
	/// シーン初回起動初期化
	/// </summary>
	public void SceneAwake(SceneArguments args, SceneHistory history, SceneTransition transition) {
		sePlayer = SePlayer.Instance;
		sceneChanger = SceneChanger.Instance;
	}

	public void OnPrevButton() {
		sePlayer.Play("Sounds/Se/button_tap/button03b");
		sceneChanger.Prev(new FadeSceneTransition(SceneTransition.Mode.Auto));
	}

	public void OnPressCloseButton() {
		sePlayer.Play("Sounds/Se/button_tap/button03b");
		// The stack is not cleared here, so entries pushed earlier remain when Home opens.
		sceneChanger.Next("Home", null, false, new FadeSceneTransition(SceneTransition.Mode.Manual));
	}
}
