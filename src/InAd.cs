/*
 * Shows an AdMob interstitial each time a transition counter in the save data reaches a configured
 * threshold, but only after the tutorial has ended. The singleton lives on its own GameObject that
 * persists across scenes. CountUp decides when to show an ad. Show starts a coroutine that
 * rebuilds the interstitial, waits for it to load and then displays it. Closing an ad requests a
 * new load on the same object.
 */
using UnityEngine;
using System.Collections;
using GoogleMobileAds.Api;
using System;

public class InAd : MonoBehaviour {

	/* インスタンス */
	private static InAd instance = null;
	public static InAd Instance
	{
		get
		{
			// Creates a host GameObject on first access; the instance field is assigned only here.
			if (instance == null)
			{
				var obj = new GameObject("InterstitialAd");
				instance = obj.AddComponent<InAd>();
			}
			return instance;
		}
	}
	/* ここまで */

	/* AdMobのインタースティシャルO(オー)オブジェクト */
	// https://developers.google.com/admob/unity/interstitial
	private InterstitialAd interstitial;
	/* ここまで */

	/* セーブデータ */
	private NDUserData ndUserData;
	/* ここまで */

	/* 回数をインクリメントする */
	public void CountUp()
	{
		// チュートリアル処理が終了していたらインクリメントする
		if (ndUserData.GetTutorialState () == Constants.TutorialState.Tutorial_End) {
			// インクリメント
			ndUserData.CountUpInAdTransition ();
			// 回数が6以上なら
			if (ndUserData.GetInAdTransitionCounter () >= Constants.Settings.ShowInAdTransitionCount) {
				// 広告表示処理実行
				Show ();
				// 回数のラップ
				ndUserData.ClearInAdTransitionCounter ();
			}
		}

		// Logged on every call, including while the tutorial is still running and nothing is
		// counted.
		Debug.Log ("InAdTransitionCounter = " + ndUserData.GetInAdTransitionCounter ());
	}
	/* ここまで */

	/* 広告表示処理 */
	// https://developers.google.com/admob/unity/interstitial      
	public void Show()
	{
		StartCoroutine(ShowProcessCoroutine());
	}

	// ロードが終わったら広告を表示する
	IEnumerator ShowProcessCoroutine()
	{
		// Each Show destroys the previous interstitial and builds a new one, so a load already
		// requested by AdClosed is thrown away with it.
		InitializeInterstitialAd();

		// Polls once per frame, with no time limit, until the ad reports it has loaded.
		while (!interstitial.IsLoaded()) {
			yield return null;
		}

		interstitial.Show();
	}
	/* ここまで */

	/* 初期設定 */
	// 広告の論理を作る。
	private void InitializeInterstitialAd()
	{
		// Android用のユニットIDです。 
		string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";

		// 前の広告があれば、イベントを外して破棄する
		if (interstitial != null) {
			interstitial.AdClosed -= AdClosed;
			interstitial.Destroy();
		}

		// AdMobのオブジェクトを作る。
		interstitial = new InterstitialAd(adUnitId);

		// 広告がクローズしたときに呼び出されるイベントを追加する。
		interstitial.AdClosed += AdClosed;

		// リクエストする
		AdRequest();
	}
	/* ここまで */

	/* 広告リクエスト */
	// 広告をロードするようにリクエストを出す。
	private void AdRequest()
	{
		// リクエストを作り出す。
		AdRequest request= new AdRequest.Builder().Build();

		// 広告をロードする。
		interstitial.LoadAd(request);
	}
	/* ここまで */

	/* 広告を閉じる */
	// 広告を閉じたら、次の広告をリクエストする。
	private void AdClosed(object sender,EventArgs args)
	{
		AdRequest();
	}
	/* ここまで */

	/* 初期読み込み */
	void Awake() {
		ndUserData = NDUserData.Instance;
		DontDestroyOnLoad( transform.gameObject );
	}
	/* ここまで */

	/* 破棄 */
	void OnDestroy () {
	}

}
