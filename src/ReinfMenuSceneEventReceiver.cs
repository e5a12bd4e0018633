/*
 * Reinforcement menu receiver: SceneAwake fetches singletons and starts the menu tutorial, and the
 * buttons open the forest or cat scene or return to Home.
 */
using UnityEngine;

public class ReinfMenuSceneEventReceiver : MonoBehaviour , ISceneAwakeHandler {
	[SerializeField]
	private ReinfMenuTutorialController rMenuTutorialController;

	private SePlayer sePlayer;
	private SceneChanger sceneChanger;
	private InAd inAd;
	private AttentionBadge catAttentionBadge;
	private AttentionBadge forestAttentionBadge;

	/// <summary>
	/// シーン初回起動初期化
	/// </summary>
	public void SceneAwake(SceneArguments args, SceneHistory history, SceneTransition transition) {
		sePlayer = SePlayer.Instance;
		sceneChanger = SceneChanger.Instance;
		inAd = InAd.Instance;
		rMenuTutorialController.RunTutorial();
	}


	/// <summary> 森強化ボタン </summary>
	public void OnPressForestButton(){
		sePlayer.Play("Sounds/Se/button_tap/button03b");
		Debug.Log("forest scene Transiton!");
		// This is a stacked Next, so the forest scene's back button can Prev back to this menu.
		// The cat button below does the same.
		sceneChanger.Next("ReinfForest", null , true
			,new FadeSceneTransition(SceneTransition.Mode.Auto));
	}

	/// <summary> 衣装強化ボタン </summary>
	public void OnPressCatButton() {
		sePlayer.Play("Sounds/Se/button_tap/button03b");
		sceneChanger.Next("ReinfCats", null, true,
			new FadeSceneTransition(SceneTransition.Mode.Auto));
	}

	/// <summary> 閉じるボタン </summary>
	public void OnPressCloseButton() {
		sePlayer.Play("Sounds/Se/button_tap/button03b");
		// Close counts up the ad counter, then clears history before the unstacked Next. Home
		// therefore cannot Prev back into the menu.
		inAd.CountUp();
		sceneChanger.ClearStack();
		sceneChanger.Next("Home", null ,false, 
			new FadeSceneTransition(SceneTransition.Mode.Manual));
	}
}
