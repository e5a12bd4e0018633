// The settings screen: the sound toggle, the store link, the licence and credit buttons, close,
// and the version label.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes {

	private static void BuildSettings() {
		var receiver = new GameObject("SceneEventReceiver").AddComponent<SettingsSceneEventReceiver>();
		var canvas = Build.Node<Canvas>("Canvas").gameObject;
		Build.Text(canvas, "Title", "設定");
		// The Toggle and its SoundToggle share one object, and SoundToggle is handed the Toggle
		// through its toggle field.
		var toggle = Build.Node<Toggle>("SoundToggle", canvas);
		var sound = toggle.gameObject.AddComponent<SoundToggle>();
		Build.Set(sound, "toggle", toggle);
		// The new value passed in is dropped; every change, whether on or off, goes to the same
		// OnPressSoundToggle.
		toggle.onValueChanged.AddListener(on => sound.OnPressSoundToggle());
		Build.Text(toggle.gameObject, "Label", "サウンド");
		Build.Text(Build.Button(canvas, "AppliButton", receiver.OnPressAppliButton).gameObject, "Text", "ストアでみる");
		Build.Text(Build.Button(canvas, "LicenseButton", receiver.OnPressLicenseButton).gameObject, "Text", "ライセンス");
		Build.Text(Build.Button(canvas, "CreditButton", receiver.OnPressCregitButton).gameObject, "Text", "クレジット");
		Build.Text(Build.Button(canvas, "CloseButton", receiver.OnPressCloseButton).gameObject, "Text", "×");
		// VersionLabel is added to the text object itself rather than to a separate holder.
		Build.Text(canvas, "VersionLabel").gameObject.AddComponent<VersionLabel>();
	}
}
