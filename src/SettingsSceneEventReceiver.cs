/*
 * Settings scene receiver: SceneAwake fetches the sound, scene-change and ad singletons. The
 * buttons close to Home, open a store page, or push the license or credit scene.
 */
using UnityEngine;

public class SettingsSceneEventReceiver : MonoBehaviour ,ISceneAwakeHandler{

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



	/// <summary>
	/// 閉じるボタン
	/// </summary>
	public void OnPressCloseButton() {
		sePlayer.Play("Sounds/Se/button_tap/button03b");
		inAd.CountUp();
		sceneChanger.ClearStack();
		// Close counts up the ad counter and clears history. The unstacked Next then opens Home
		// with a Manual fade that Home resumes itself.
		sceneChanger.Next("Home", null, false, new FadeSceneTransition(SceneTransition.Mode.Manual));
	}

	/// <summary>
	/// アプリボタン
	/// </summary>
	public void OnPressAppliButton() {
		sePlayer.Play("Sounds/Se/button_tap/button03b");
		string url = "https://apps.example/android";
		// OpenURL hands the address to the platform and queues no scene change.
		Application.OpenURL(url);
	}

	/// <summary>
	/// ライセンスボタン
	/// </summary>
	public void OnPressLicenseButton() {
		sePlayer.Play("Sounds/Se/button_tap/button03b");
		// License and credit are opened with stacked Next calls, so their back buttons Prev back
		// to this settings scene.
		sceneChanger.Next("License", null, true, new FadeSceneTransition(SceneTransition.Mode.Auto));
	}
	/// <summary>
	/// クレジットボタン
	/// </summary>
	public void OnPressCregitButton() {
		sePlayer.Play("Sounds/Se/button_tap/button03b");
		sceneChanger.Next("Credit", null, true, new FadeSceneTransition(SceneTransition.Mode.Auto));
	}

}
