/*
 * Drives the opening story as a chain of callbacks. Initialize fetches the sound player and starts
 * the first background fade. Each fade's completion shows a message, and each message's completion
 * plays a tap sound and starts the next fade. The chain ends in OpeningEnd, which records the
 * tutorial state, requests the banner ad and moves to the Home scene. Initialize must run before
 * any step that plays a sound, because it is what sets sePlayer.
 */
using UnityEngine;

public class OpControler : MonoBehaviour
{
	/// <summary>
	/// メッセージボックスのインスタンスを格納する変数
	/// </summary>
	[SerializeField]
	private OpMessageBox messageBox;

	/// <summary>
	/// 背景のインスタンスを格納する変数
	/// </summary>
	[SerializeField]
	private OpBackground background;

	/// <summary>
	/// Seプレイヤーのインスタンスを格納する変数
	/// </summary>
	private SePlayer sePlayer;

	/// <summary>
	/// オープニングに触れた瞬間に呼び出される関数
	/// </summary>
	public void OnTouch()
	{
		// Taps are passed straight to the message box, which either completes the current page or
		// advances to the next one.
		messageBox.Enter();
	}

	/// <summary>
	/// 初期読み込み関数
	/// </summary>
	public void Initialize()
	{
		sePlayer = SePlayer.Instance;
		background.Change("Sprites/Illust/op_background_1", Scenario1);
	}

	/// <summary>
	/// オープニングのつかみの部分
	/// </summary>
	private void Scenario1()
	{
		// Text taller than the box is split into pages by OpMessageBox, and Scene2 runs only after
		// the last page is dismissed.
		messageBox.SetMessage("むかしむかし\u3000\u3000\u3000\n" +
		                      "生まれたときより魔法の力がそなわった\n" +
		                      "小さな兄妹がいました。\n" +
		                      "     \n" +
		                      "不思議な力を気味悪がられた兄妹は\n" +
		                      "街を離れ、母親と一緒に山奥で暮らして\n" +
		                      "いました。",Scene2);
	}

	/// <summary>
	/// オープニングのその１
	/// </summary>
	private void Scene2()
	{
		sePlayer.Play("Sounds/Se/button_tap/button03b");
		background.Change("Sprites/Illust/op_background_2", Scenario2);
	}

	/// <summary>
	/// オープニングのその２
	/// </summary>
	private void Scenario2()
	{
		messageBox.SetMessage("ある時\u3000裏山で遊んでいた2人は\n" +
		                      "誤って森の奥深くに迷い込んで\n" +
		                      "しまいました。\n" +
		                      "     \n" +
		                      "いっこうに出口が見えない森を\n" +
		                      "歩いていると\n" +
		                      "2人は不思議なダンボールを\n" +
		                      "見つけました。",Scene3);
	}

	/// <summary>
	/// オープニングのその3
	/// </summary>
	private void Scene3()
	{
		sePlayer.Play("Sounds/Se/button_tap/button03b");
		background.Change("Sprites/Illust/op_background_3", Scenario3);
	}

	/// <summary>
	/// オープニングのおちにあたるその４
	/// </summary>
	private void Scenario3()
	{
		messageBox.SetMessage ("おそるおそるダンボールに近づいた  \n" +
			"その瞬間...\n" +
			"\u3000\u3000\u3000\n" +
			"\u3000\u3000\u3000\n" +
			"\u3000\u3000\u3000\n" +
			"\n" +
			"\n" +
			"１匹のねこが\n" +
			"ダンボールから飛び出してきました。", OpeningEnd);
	}

	/// <summary>
	/// オープニング終了後の初期処理
	/// </summary>
	private void OpeningEnd()
	{
		Debug.Log (" OpControler:OpeningEnd -> START!");
		// バナー広告の要求
		AppBoot.RequestAdBanner();

		NDUserData ndUserData = NDUserData.Instance;
		ndUserData.SetTutorialState (Constants.TutorialState.Opening_End);
		sePlayer.Play("Sounds/Se/button_tap/button03b");
		// ホーム画面へ行く
		SceneChanger sceneChanger = SceneChanger.Instance;
		sceneChanger.Next("Home", null, false, new  FadeSceneTransition(SceneTransition.Mode.Manual));
	}
}
