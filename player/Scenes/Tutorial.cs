// The tutorial's parts shared by the scenes that run it: the bouncing arrow, and the message box
// with the touch screen that reads on.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes {

	/// <summary>An arrow image with TutorialArrow; the tutorial pools copies and points them.</summary>
	public static GameObject TutorialArrowPrefab() {
		return Build.Prefab(() => {
			var arrow = Build.Image(null, "TutorialArrow");
			arrow.sprite = Build.Placeholder("arrow");
			return arrow.gameObject.AddComponent<TutorialArrow>().gameObject;
		});
	}

	/// <summary>
	/// The message box (text and the next mark) and, over the whole screen, the touch screen whose
	/// tap reads on. Both start hidden.
	/// </summary>
	private static (TutorialMessageBox box, Image touch) TutorialMessage(GameObject canvas) {
		var box = Build.Image(canvas, "MessageBox").gameObject.AddComponent<TutorialMessageBox>();
		((RectTransform)box.transform).sizeDelta = new Vector2(560, 180);
		var message = Build.Text(box.gameObject, "Text");
		message.fontSize = 26;
		message.rectTransform.sizeDelta = new Vector2(-40, -20);
		Build.Set(box, "messageText", message);
		var next = Build.Image(box.gameObject, "Next");
		next.sprite = Build.Placeholder("next");
		Build.Set(box, "nextImage", next);
		var touch = Build.Button(canvas, "TouchScreen", box.Enter).GetComponent<Image>();
		touch.color = Color.clear;
		Build.Covers(touch.gameObject);
		box.gameObject.SetActive(false);
		touch.gameObject.SetActive(false);
		return (box, touch);
	}
}
