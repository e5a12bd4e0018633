/*
 * Shows the saved screenshot in an Image and posts a fixed message with both store links, through
 * a general share call, a native LINE call, or iOS Twitter with the screenshot attached. Every
 * share button sets pushShareButton, which Share reads when the popup is cancelled. On Start a
 * message is shown only if the last recorded share was before today.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using UnityEngine.UI;

public class ShareWindow : MonoBehaviour {

	[SerializeField]
	private Image captureImage;

	[SerializeField]
	private GameObject lineButton;
	[SerializeField]
	private GameObject twitterButton;
	[SerializeField]
	private GameObject shareButton;
	[SerializeField]
	private GameObject ShareMessage;
	private bool pushShareButton;

	// LINEに投稿するときに必要
	public const string AppleStoreUrl	 = "https://apps.example/ios";
	public const string GoogleStoreUrl = "https://apps.example/android";

	/// <summary>
	/// __Internal binds to a native function linked statically into the app build.
	/// </summary>
	[DllImport("__Internal")]
	private static extern void _PostLine(string text, string url);

	// Use this for initialization
	void Start () {
		ShareMessage.SetActive(CheckOnlyShareToday());
		pushShareButton = false;
		shareButton.SetActive(true);

	}

	//スクリーンショット描画
	public void DrawCapture(){

		string filePath = Application.temporaryCachePath + "/" + Capture.SCREENSHOT_NAME; 

		// If the file is missing, the image keeps its current sprite and only a log line is
		// written.
		if (File.Exists (filePath)) {

			Debug.Log ("CapturePath : " + filePath);

			// LoadImage replaces the size given from sizeDelta with the PNG's own size. That is
			// why the sprite rect reads the width and height back from the texture.
			Texture2D captureTexture = ReadTexture(filePath,(int)captureImage.rectTransform.sizeDelta.x,(int)captureImage.rectTransform.sizeDelta.y); 

			captureImage.sprite = Sprite.Create (captureTexture, new Rect(0,0,captureTexture.width,captureTexture.height), 
				captureImage.rectTransform.pivot);

		} else {

			Debug.Log ("Not ScreenShot");
		}

	}

	// ファイルの読み込み
	byte[] ReadPngFile(string path)
	{
		FileStream fileStream = new FileStream (path, FileMode.Open, FileAccess.Read);
		BinaryReader bin = new BinaryReader (fileStream);
		byte[] values = bin.ReadBytes ((int)bin.BaseStream.Length);

		// Closing the reader also closes the FileStream under it.
		bin.Close();

		return values;
	}

	//ファイルである情報を　テクスチャに変換する
	Texture2D ReadTexture(string path, int width, int height)
	{
		byte[] readBinary = ReadPngFile(path);

		Texture2D texture = new Texture2D (width, height);

		texture.LoadImage (readBinary);

		return texture;
	}



	/// <summary>
	/// シェアボタン
	/// </summary>
	public void OnPushShareButton() {

		// The flag is set whether or not the post completes. Share only checks that a share button
		// was pressed.
		pushShareButton = true;
		SocialConnector.Share("不思議な森でねこあつめ！かわいくてちょっと変わったねこがいっぱい出るよ！。" + "\n[Android] " + GoogleStoreUrl + "\n[iOS] " + AppleStoreUrl, string.Empty);
	}
	/// <summary>
	/// LINEボタン
	/// </summary>
	public void OnPushLINEButton() {

		pushShareButton = true;
		_PostLine("不思議な森でねこあつめ！かわいくてちょっと変わったねこがいっぱい出るよ！。" + "\n[Android] " + GoogleStoreUrl + "\n[iOS] " + AppleStoreUrl, string.Empty); 		

	}
	public void OnPushTwitterButton() {

		pushShareButton = true;

		if (iOSTwitter.IsAvailable () == true) {

			Debug.Log ("twitter使用可能");

			//端末にログインしていないと警告を出す
			StartCoroutine (IsCheckingRegisteredAccount ());
			iOSTwitter.RequestCheckRegisteredAccount ();

			// With at least one registered account, the screenshot is attached if the cache file
			// still exists; otherwise the message is posted alone.
			if (iOSTwitter.GetAccountCount () > 0) {

				Debug.LogFormat ("アカウント数が１つ以上あります！投稿可能");

				string filePath = Application.temporaryCachePath + "/" + Capture.SCREENSHOT_NAME;

				if (File.Exists (filePath)) {

					iOSTwitter.PostMessage ("ねこを成仏させてやってや〜。" + "\n[Android] " + GoogleStoreUrl + "\n[iOS] " + AppleStoreUrl, string.Empty, 
						filePath);
				
				} else {

					iOSTwitter.PostMessage ("ねこを成仏させてやってや〜。" + "\n[Android] " + GoogleStoreUrl + "\n[iOS] " + AppleStoreUrl, string.Empty, 
						null);
				}

			}

		} else {

			Debug.Log ("twitter使用不可能");
		}
	}


	/// <summary>
	/// Polls once per frame while the account check runs, then logs its state.
	/// </summary>
	private IEnumerator IsCheckingRegisteredAccount()
	{
		while(iOSTwitter.IsCheckingRegisteredAccount())
		{
			yield return new WaitForEndOfFrame();
		}
		Debug.Log("IsCheckingRegisteredAccount " + iOSTwitter.IsCheckingRegisteredAccount());
	}

	public bool GetShareButtonState(){

		return pushShareButton;

	}

	private bool CheckOnlyShareToday() {

		NDUserData nduserdata = NDUserData.Instance;
		DateTime today = DateTime.Today;

		// Example: a last share at 23:00 yesterday is before today's midnight, so the result is
		// true. A share at 09:00 today gives false.
		if(nduserdata.GetLastShareDateTime() < today)
		{
			return true;
		}
		return false;
	}

}
