// The share prefab that Home and the picture book instantiate: Share and Capture on the root, and
// the hidden ShareWindow with the screenshot, the share/LINE/Twitter buttons and cancel.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes {

	public static GameObject SharePrefab() {
		return Build.Prefab(() => {
			var root = Build.Node("Share");
			var share = root.AddComponent<Share>();
			root.AddComponent<Capture>();
			var window = Build.Node<ShareWindow>("ShareWindow", root);
			var w = window.gameObject;
			// The window covers what lies under it, so while open it stops taps to the scene.
			Build.Covers(w);
			var capture = Build.Image(w, "CaptureImage");
			capture.rectTransform.sizeDelta = new Vector2(320, 568);
			Build.Set(window, "captureImage", capture);
			Build.Set(window, "ShareMessage", Build.Text(w, "ShareMessage", "今日はじめてのシェアで蝶がやってくる！").gameObject);
			Build.Set(window, "shareButton", Build.Button(w, "ShareButton", window.OnPushShareButton).gameObject);
			Build.Set(window, "lineButton", Build.Button(w, "LINEButton", window.OnPushLINEButton).gameObject);
			Build.Set(window, "twitterButton", Build.Button(w, "TwitterButton", window.OnPushTwitterButton).gameObject);
			// Cancel goes to Share on the root, not to ShareWindow, unlike the three share
			// buttons.
			Build.Text(Build.Button(w, "CancelButton", share.OnPushCanselButton).gameObject, "Text", "×");
			// Labels are added afterwards by finding each button by name, so these names must
			// match the ones given to Build.Button above.
			foreach (var (name, label) in new[] { ("ShareButton", "シェア"), ("LINEButton", "LINE"), ("TwitterButton", "Twitter") })
				Build.Text(w.transform.Find(name).gameObject, "Text", label);
			// Share holds the window twice, once as the GameObject and once as its ShareWindow
			// component.
			Build.Set(share, "shareWindow", w);
			Build.Set(share, "shareWindowMethod", window);
			// Hidden from the start, so only the root with Share and Capture is active.
			w.SetActive(false);
			return root;
		});
	}
}
