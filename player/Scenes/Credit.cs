// The credit screen: back to settings and close to Home.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes {

	private static void BuildCredit() {
		// The receiver is created first because its methods become the buttons' click handlers.
		var receiver = new GameObject("SceneEventReceiver").AddComponent<CreditSceneEventReceiver>();
		var canvas = Build.Node<Canvas>("Canvas").gameObject;
		Build.Text(canvas, "Title", "クレジット");
		Build.Text(Build.Button(canvas, "BackButton", receiver.OnPressPrevButton).gameObject, "Text", "もどる");
		Build.Text(Build.Button(canvas, "CloseButton", receiver.OnPressCloseButton).gameObject, "Text", "×");
	}
}
