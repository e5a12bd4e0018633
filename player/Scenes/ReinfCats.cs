// The cat upgrade: a cell per owned cat ("CatListCell": thumbnail, rank, name, ten level buttons,
// NP bubble), the detail window "CatWindow" with its not-enough warnings over the OK button,
// back and close, and the tutorial's arrow, message box and touch screen.
using UnityEngine;
using UnityEngine.UI;
using TS = Constants.TutorialState;

public static partial class Scenes {

	private static void BuildReinfCats() {
		var receiver = new GameObject("SceneEventReceiver").AddComponent<ReinfCatSceneEventReceiver>();
		var canvas = ReinfCanvas("ねこに魔法をかける");
		var list = Build.Node<ReinfocementCatList>("CatListView", canvas);
		Build.Set(list, "content", Build.Node("Contents", list.gameObject).transform);
		Build.Set(list, "cellPrefab", Build.Prefab(BuildCatListCell));
		var frame = Build.Node("Frame", canvas);
		Build.Text(ReinfLock(Build.Button(frame, "BackButton", receiver.OnPrevButton)).gameObject, "Text", "もどる");
		var close = ReinfCloseButton(frame, receiver.OnPressCloseButton, TS.Tutorial_4_ReinfCat_End);

		var detail = Build.Node<ReinfocementCatDetail>("CatWindow", canvas);
		Build.Covers(detail.gameObject);
		var window = Build.Node("Frame", detail.gameObject);
		Build.Set(detail, "thumbnail", Build.Image(window, "Thumbnail"));
		foreach (var (field, label) in new[] { ("nameText", ""), ("levelText", "レベル"), ("currentMoneyText", "いまのNP"),
			("afterMoneyText", "魔法後のNP"), ("needMoneyText", "必要なNP"), ("needGetCatText", "必要なねこ"), ("nervanaCatText", "救ったねこ") }) {
			// This drops the first letter and the last four characters, then upper-cases that
			// letter. For example, "needGetCatText" becomes "NeedGetCat" and "levelText" becomes
			// "Level". Every field must therefore end in a four-letter suffix.
			var line = Build.Node(char.ToUpper(field[0]) + field.Substring(1, field.Length - 5), window);
			// An empty label means the line has no Label node, which is the case for the name
			// line.
			if (label != "") Build.Text(line, "Label", label);
			Build.Set(detail, field, Build.Text(line, "Text"));
		}
		var buttons = Build.Node("Button", window);
		var ok = Build.Button(buttons, "OkButton", detail.OnPressOKButton);
		Build.Text(ok.gameObject, "Text", "魔法をかける");
		foreach (var (field, name, text) in new[] { ("notEnoughGetCat", "NotEnoughGetCat", "ねこが足りません"), ("notEnoughMoney", "NotEnoughMoney", "NPが足りません") }) {
			var warning = Build.Image(buttons, name).gameObject;
			Build.Covers(warning, ok.gameObject);
			Build.Text(warning, "Text", text);
			Build.Set(detail, field, warning);
		}
		Build.Text(Build.Button(buttons, "CloseButton", detail.OnPressCloseButton).gameObject, "Text", "やめる");
		Build.Set(detail, "catList", list);
		// The window is hidden only after all of its references are set.
		detail.gameObject.SetActive(false);

		// The tutorial nodes come after the list and the window, so its arrows and message are
		// drawn above them.
		var tutorial = Build.Node<ReinfCatTutorialController>("TutorialController", canvas);
		Build.Set(tutorial, "tutorialArrowPrefab", TutorialArrowPrefab());
		Build.Set(tutorial, "arrowParentRectTransform", Build.Node("ArrowParent", canvas).transform);
		var (box, touch) = TutorialMessage(canvas);
		Build.Set(tutorial, "messageBox", box);
		Build.Set(tutorial, "touchScreenImage", touch);
		Build.Set(tutorial, "exitButtonRectTransform", close.transform);
		Build.Set(list, "rCatTutorialController", tutorial);
		Build.Set(list, "catWindow", detail.gameObject);
		Build.Set(detail, "rCatTutorialController", tutorial);
		Build.Set(receiver, "reinfocementCatList", list);
	}

	/// <summary>One owned cat: Level1..Level10 each with its lock, check and attention marks.</summary>
	private static GameObject BuildCatListCell() {
		// A cell is a template, so every field must be set here before the list copies it.
		var cell = Build.Node<ReinfocementCatLiseCell>("CatListCell");
		var go = cell.gameObject;
		Build.Set(cell, "thumbnail", Build.Button(go, "Thumbnail", cell.OnPressShowCurrentNP).GetComponent<Image>());
		Build.Set(cell, "rankText", Build.Text(go, "Rank"));
		Build.Set(cell, "nameText", Build.Text(go, "Name"));
		var levelList = Build.Node("LevelButtonList", go);
		// There are always ten levels, named Level1 to Level10, and index i holds level i+1.
		var levels = new LevelController[10];
		for (int i = 0; i < levels.Length; i++) {
			var button = Build.Button(levelList, "Level" + (i + 1), cell.OnPressLevelButton);
			levels[i] = button.gameObject.AddComponent<LevelController>();
			// The field strings are kept as spelled, including "attentionOpj".
			foreach (var (field, name) in new[] { ("lockObj", "Lock"), ("checkObj", "Check"), ("attentionOpj", "Attention") }) {
				var mark = Build.Image(button.gameObject, name);
				mark.sprite = Build.Placeholder(name.ToLower());
				Build.Set(levels[i], field, mark.gameObject);
			}
		}
		Build.Set(cell, "levelList", levels);
		var bubble = Build.Image(go, "CurrentNpFukidashi");
		Build.Set(cell, "CurrentNpFukidashi", bubble.gameObject);
		Build.Set(cell, "currentMoneyText", Build.Text(bubble.gameObject, "Text"));
		// The NP bubble starts hidden, and the thumbnail's handler is the one that shows it.
		bubble.gameObject.SetActive(false);
		return go;
	}
}
