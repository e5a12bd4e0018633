// The licence screen: the notices of the libraries the app ships, back to settings and close to Home.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes {

	private static void BuildLicense() {
		var receiver = new GameObject("SceneEventReceiver").AddComponent<LicenseSceneEventReceiver>();
		var canvas = Build.Node<Canvas>("Canvas").gameObject;
		Build.Text(canvas, "Title", "ライセンス");
		Build.Text(canvas, "Body", "Spine Runtimes\nGoogle Mobile Ads SDK\nSocialConnector\nMiniJSON");
		Build.Text(Build.Button(canvas, "BackButton", receiver.OnPrevButton).gameObject, "Text", "もどる");
		Build.Text(Build.Button(canvas, "CloseButton", receiver.OnPressCloseButton).gameObject, "Text", "×");
	}
}
