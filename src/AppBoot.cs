/*
 * Boots the game. Start loads the save or starts a fresh one, applies the sound setting, and fades
 * to the opening when the tutorial is at Opening_Start; otherwise it shows the banner and fades to
 * home. Awake keeps this object and commons across scene loads, and pausing or quitting saves.
 * Restart tears down the resident objects, InAd and the singletons, then reloads the boot scene so
 * a new AppBoot runs Awake and Start again.
 */
using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// 起動シーンのコンポーネント。セーブデータを読み込み、オープニングかホームへ遷移します。
/// シーンをまたいで残り、アプリの中断・終了時にセーブします。
/// </summary>
public class AppBoot : MonoBehaviour {

	public const string BootSceneName = "Boot";
	private const string BannerAdUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";

	private static AppBoot instance = null;
	private static BannerView bannerView = null;

	/// <summary> シーンをまたいで残す共通オブジェクト（フェード、ダイアログ、デバッグメニュー） </summary>
	[SerializeField]
	private GameObject commons;

	void Awake() {
		instance = this;
		DontDestroyOnLoad(gameObject);
		if (commons != null) {
			DontDestroyOnLoad(commons);
		}
	}

	void Start() {
		NDUserData ndUserData = NDUserData.Instance;
		bool update = false;
		if (ndUserData.SaveFileExists()) {
			ndUserData.Load(out update);
		}
		// セーブが無いか、バージョン違いなら新規ゲーム
		if (!ndUserData.SaveFileExists() || update) {
			// A missing save and an outdated one both lead here, and the fresh data is saved at
			// once.
			ndUserData.Reset();
			ndUserData.Initialize();
			ndUserData.Save();
		}
		MasterDB masterDB = MasterDB.Instance;
		CatsData catsData = CatsData.Instance;
		AudioListener.volume = ndUserData.GetSoundState() ? 1f : 0f;

		SceneChanger sceneChanger = SceneChanger.Instance;
		if (ndUserData.GetTutorialState() == Constants.TutorialState.Opening_Start) {
			sceneChanger.Next(Constants.SceneNames.Opening, null, false, new FadeSceneTransition(SceneTransition.Mode.Auto));
		} else {
			// オープニングが無いので、すぐにバナーを出す
			RequestAdBanner();
			sceneChanger.Next(Constants.SceneNames.Home, null, false, new FadeSceneTransition(SceneTransition.Mode.Manual));
		}
	}

	void OnApplicationPause(bool pause) {
		if (pause) {
			NDUserData.Instance.Save();
		}
	}

	void OnApplicationQuit() {
		NDUserData.Instance.Save();
	}

	/// <summary>
	/// バナー広告を要求します。
	/// </summary>
	public static void RequestAdBanner() {
		// The banner view is made once and kept; each later call loads a new ad into it and shows
		// it.
		if (bannerView == null) {
			bannerView = new BannerView(BannerAdUnitId, AdSize.SmartBanner, AdPosition.Bottom);
		}
		bannerView.LoadAd(new AdRequest.Builder().Build());
		bannerView.Show();
	}

	/// <summary>
	/// シングルトンと常駐オブジェクトを破棄し、起動シーンからやり直します。
	/// </summary>
	public static void Restart() {
		// Saving comes before the instances are deleted. TutorialRestart sets Opening_Start first,
		// so the rebooted Start reads it back and plays the opening.
		NDUserData.Instance.Save();
		if (instance != null) {
			if (instance.commons != null) {
				Destroy(instance.commons);
			}
			Destroy(instance.gameObject);
			instance = null;
		}
		InAd inAd = FindObjectOfType<InAd>();
		if (inAd != null) {
			// 古いセーブデータを握っているので作り直させる
			Destroy(inAd.gameObject);
		}
		SceneChanger.DeleteInstance();
		NDUserData.DeleteInstance();
		MasterDB.DeleteInstance();
		CatsData.DeleteInstance();
		FadeView.DeleteInstance();
		WaitingView.DeleteInstance();
		Dialog.DeleteInstance();
		Application.LoadLevelAsync(BootSceneName);
	}

	/// <summary>
	/// チュートリアルをオープニングから始め直します。
	/// </summary>
	public static void TutorialRestart() {
		NDUserData.Instance.SetTutorialState(Constants.TutorialState.Opening_Start);
		Restart();
	}
}
