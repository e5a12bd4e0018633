// The dialog prefabs Dialog.Show loads from "Prefabs/Dialogs": a frame with an open and a close
// animation, the message "Text" (its negative sizeDelta is the padding to the frame) and buttons.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes {

	private static GameObject BuildOkDialog() {
		var dialog = DialogFrame<OkDialog>("OkDialog");
		Build.Text(Build.Button(dialog.gameObject, "Button", dialog.Close).gameObject, "Text", "OK");
		return dialog.gameObject;
	}

	private static GameObject BuildYesNoDialog() {
		var dialog = DialogFrame<YesNoDialog>("YesNoDialog");
		Build.Text(Build.Button(dialog.gameObject, "YesButton", dialog.OnPressYesButton).gameObject, "Text", "Yes");
		Build.Text(Build.Button(dialog.gameObject, "NoButton", dialog.OnPressNoButton).gameObject, "Text", "No");
		return dialog.gameObject;
	}

	private static T DialogFrame<T>(string name) where T : AnimationDialog {
		var frame = Build.Image(null, name);
		frame.rectTransform.sizeDelta = new Vector2(400, 300);
		var animator = frame.gameObject.AddComponent<Animator>();
		animator.AddState("OpenDialogAnim", 0.25f);
		animator.AddState("CloseDialogAnim", 0.25f);
		var text = Build.Text(frame.gameObject, "Text");
		text.fontSize = 30;
		text.rectTransform.anchorMin = Vector2.zero;
		text.rectTransform.anchorMax = Vector2.one;
		text.rectTransform.sizeDelta = new Vector2(-60, -140);
		return frame.gameObject.AddComponent<T>();
	}
}
