// The forest upgrade: a cell per forest (lock, "AttentionBadge", "Thumb" button), the detail window
// "ForestDetail" with its NG button over OK, back and close, and the tutorial arrow.
using UnityEngine;
using UnityEngine.UI;
using TS = Constants.TutorialState;

public static partial class Scenes {

	private static void BuildReinfForest() {
		// The receiver is made before the buttons that call it, and it gets the list view only at
		// the end, once the list exists.
		var receiver = new GameObject("SceneEventReceiver").AddComponent<ReinfForestSceneEventReceiver>();
		var canvas = ReinfCanvas("森に魔法をかける");
		var list = Build.Node<ReinfocementForestListView>("ForestListView", canvas);
		Build.Set(list, "content", Build.Node("Content", list.gameObject).transform);
		Build.Set(list, "cellPrefab", Build.Prefab(BuildForestCell));
		var frame = Build.Node("Frame", canvas);
		// Back is given no unlocking states, while close below lists only
		// Tutorial_7_ReinfForest_End, and the tutorial controller's exit arrow points at close.
		Build.Text(ReinfLock(Build.Button(frame, "BackButton", receiver.OnPrevButton)).gameObject, "Text", "もどる");
		var close = ReinfCloseButton(frame, receiver.OnPressCloseButton, TS.Tutorial_7_ReinfForest_End);

		var detail = Build.Node<ReinfocementForestDetail>("ForestDetail", canvas);
		// Covering lets the open detail window stop taps from reaching the list beneath it.
		Build.Covers(detail.gameObject);
		var window = Build.Node("Frame", detail.gameObject);
		Build.Set(detail, "thumbObj", Build.Image(window, "Thumb"));
		Build.Set(detail, "numberText", Build.Text(window, "Number", "森の様子："));
		Build.Set(detail, "titleText", Build.Text(window, "Title"));
		Build.Set(detail, "infoText", Build.Text(window, "Info"));
		Build.Set(detail, "moneyText", Build.Text(window, "Money", "0NP"));
		var ok = Build.Button(window, "OKButton", detail.OnPressOKButton);
		Build.Text(ok.gameObject, "Text", "魔法をかける");
		var ng = Build.Button(window, "NGButton");
		// NGButton lies over OKButton, so while it is active it takes the taps meant for OK; it
		// has no handler and is not interactable, so it does nothing itself.
		Build.Covers(ng.gameObject, ok.gameObject);
		ng.interactable = false;
		Build.Text(ng.gameObject, "Text", "NPが足りません");
		Build.Set(detail, "ngButton", ng.gameObject);
		ReinfCloseButton(window, detail.OnPressCloseButton);
		Build.Set(detail, "forestList", list);
		// The detail starts hidden. The list holds it as forestWindow and the detail holds the
		// list, so each can reach the other.
		detail.gameObject.SetActive(false);

		var tutorial = Build.Node<ReinfForestTutorialController>("TutorialController", canvas);
		Build.Set(tutorial, "tutorialArrowPrefab", TutorialArrowPrefab());
		Build.Set(tutorial, "arrowParentRectTransform", Build.Node("ArrowParent", canvas).transform);
		Build.Set(tutorial, "exitButtonRectTransform", close.transform);
		Build.Set(list, "rForestTutorialController", tutorial);
		Build.Set(list, "forestWindow", detail.gameObject);
		Build.Set(detail, "rForestTutorialController", tutorial);
		Build.Set(receiver, "listView", list);
	}

	/// <summary>One forest; the list names it "Forest_N". The badge starts hidden, the cell shows it.</summary>
	private static GameObject BuildForestCell() {
		var cell = Build.Node<ReinfocementForestLisViewCell>("ForestCell");
		var go = cell.gameObject;
		var thumb = Build.Button(go, "Thumb", cell.OnPushButton);
		Build.Set(cell, "thumbObj", thumb.GetComponent<Image>());
		foreach (var (field, name) in new[] { ("lockObj", "Lock"), ("attentionObj", "AttentionBadge") }) {
			var mark = Build.Image(go, name);
			// Only the lock is set to cover the thumb button, so while the lock shows, the thumb
			// underneath takes no taps.
			if (name == "Lock") Build.Covers(mark.gameObject, thumb.gameObject);
			// Placeholder names come out lowercased, as "lock" and "attentionbadge".
			mark.sprite = Build.Placeholder(name.ToLower());
			Build.Set(cell, field, mark.gameObject);
		}
		// Found by its child name, which must stay "AttentionBadge" as given in the loop above.
		cell.transform.Find("AttentionBadge").gameObject.SetActive(false);
		return go;
	}
}
