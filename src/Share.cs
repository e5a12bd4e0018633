/*
 * Share popup root: on Start it reparents itself under the Canvas, takes a screenshot, and shows
 * the share window once the file is written. Cancel deletes the file and removes the popup.
 */
using UnityEngine;
using System.IO;

public class Share : MonoBehaviour {

	public static bool isShare = false;
	[SerializeField]
	private GameObject shareWindow;
	[SerializeField]
	private ShareWindow shareWindowMethod;

	// Use this for initialization
	void Start () {
		gameObject.transform.SetParent(GameObject.Find("Canvas").transform);
		gameObject.name = "Share";
		// The window is shown from the callback, after the capture is saved, so DrawCapture finds
		// the file.
		gameObject.GetComponent<Capture>().CreateScreenShot(ShowShareWindow);
		gameObject.transform.localScale = Vector3.one;
		gameObject.transform.localPosition = Vector3.zero;
	}

	private void ShowShareWindow() {
		shareWindow.SetActive(true);
		shareWindow.GetComponent<ShareWindow>().DrawCapture();
	}

	/// <summary>
	/// キャンセルボタン　シェア画面消す
	/// </summary>
	public void OnPushCanselButton() {


		//保存したファイル消す
		string uri = Application.temporaryCachePath + "/" + Capture.SCREENSHOT_NAME;
		if (File.Exists(uri)) {
			File.Delete(uri);
		}
			
		// Destroy takes effect at the end of the frame, so the window's state can still be read
		// below.
		Destroy (this.gameObject);


		if(shareWindowMethod.GetShareButtonState() == true){

			// isShare is static, so it stays true after the popup is gone if any share button was
			// pressed.
			isShare = true;

		}

 
	}
		
}
