/*
 * Saves a PNG of the whole screen to the app's temporary cache folder and then calls the caller's
 * callback. Share and ShareWindow later read the same file through SCREENSHOT_NAME.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class Capture : MonoBehaviour {

	public delegate void FinishTakeCapture();

	public const string SCREENSHOT_NAME = "screenshot.png"; 

	public void CreateScreenShot(FinishTakeCapture callback){
		StartCoroutine(TakeCapture(callback));
	}

	/// <summary>
	/// スクリーンショットを行うーチン
	/// </summary>
	/// <returns>コルーチン型</returns>
	/// <param name="callback">撮影終了時のコールバック</param>
	private IEnumerator TakeCapture(FinishTakeCapture callback)
	{ 
		// Waiting for end of frame lets rendering finish, so ReadPixels copies the completed
		// frame. RGB24 drops the alpha channel.
		yield return new WaitForEndOfFrame();
        int width = Screen.width;
        int height = Screen.height;
        Texture2D tex = new Texture2D(width,height,TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();

		byte[] screenshot = tex.EncodeToPNG(); //byte型配列にテクスチャをPNG形式にしたものをいれる

		Destroy(tex);

		File.WriteAllBytes(Application.temporaryCachePath + "/"+SCREENSHOT_NAME, screenshot); //スクリーンショット保存先：デバイス / screenshot.png（保存データ名は適当）

		// The callback runs only after the file is written, so it can load the image at once.
		callback();
	}
}
