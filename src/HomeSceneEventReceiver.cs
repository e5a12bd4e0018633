/*
 * Home receiver: it supplies a Manual fade when Home is the first scene, and on SceneAwake it
 * keeps that fade paused until the home controller finishes initializing.
 */
using UnityEngine;

public class HomeSceneEventReceiver : MonoBehaviour, ISceneAwakeHandler, ICreateFirstSceneTransitionHandler {

	[SerializeField]
	private HomeController homeController;
	private FadeSceneTransition fadeSceneTransition;


	public SceneTransition CreateFirstSceneTransition() {
		return new FadeSceneTransition(SceneTransition.Mode.Manual);
	}

	/// <summary>
	/// シーン初回起動初期化
	/// </summary>
	public void SceneAwake(SceneArguments args, SceneHistory history, SceneTransition transition) {
		NDUserData ndUserData = NDUserData.Instance;
		// Every shown path into Home passes a FadeSceneTransition. Clearing its Pause in the
		// callback releases SceneChanger's waiting in-transition.
		fadeSceneTransition = transition as FadeSceneTransition;
		homeController.Initialize(() => {
			fadeSceneTransition.Pause = false;
		});
	}
}
