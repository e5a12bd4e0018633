// The upgrade menu: forest and cat buttons with their attention badges, close, and the tutorial
// arrow that points at the button of the saved step; plus the parts the three upgrade screens share.
using UnityEngine;
using UnityEngine.UI;
using TS = Constants.TutorialState;

public static partial class Scenes {

	private static void BuildReinfMenu() {
		var receiver = new GameObject("SceneEventReceiver").AddComponent<ReinfMenuSceneEventReceiver>();
		var canvas = ReinfCanvas("強化");
		var forest = ReinfLock(Build.Button(canvas, "ForestButton", receiver.OnPressForestButton), TS.Tutorial_7_ReinfForest_Start);
		Build.Text(forest.gameObject, "Text", "森に魔法をかける");
		ReinfBadge(forest, "reinforcementForest");
		var cat = ReinfLock(Build.Button(canvas, "CatButton", receiver.OnPressCatButton), TS.Tutorial_4_ReinfCat_Start);
		Build.Text(cat.gameObject, "Text", "ねこに魔法をかける");
		ReinfBadge(cat, "reinforcementCat");
		ReinfCloseButton(canvas, receiver.OnPressCloseButton);
		var tutorial = Build.Node<ReinfMenuTutorialController>("TutorialController", canvas);
		Build.Set(tutorial, "tutorialArrowPrefab", TutorialArrowPrefab());
		Build.Set(tutorial, "arrowParentRectTransform", Build.Node("ArrowParent", canvas).transform);
		Build.Set(tutorial, "forestButtonRectTransform", forest.transform);
		Build.Set(tutorial, "catButtonRectTransform", cat.transform);
		Build.Set(receiver, "rMenuTutorialController", tutorial);
	}

	/// <summary>The camera the tutorial arrow measures with, and the "/Canvas" root with its title.</summary>
	private static GameObject ReinfCanvas(string title) {
		new GameObject("Main Camera").AddComponent<Camera>();
		var canvas = Build.Node<Canvas>("Canvas").gameObject;
		Build.Text(canvas, "Title", title);
		return canvas;
	}

	/// <summary>A button that the tutorial keeps locked except in the given states.</summary>
	private static Button ReinfLock(Button button, params TS[] opens) {
		button.gameObject.AddComponent<TutorialButtonLocker>().UnlockStateArray = opens;
		return button;
	}

	/// <summary>The "!" on a menu button, shown while that upgrade is affordable.</summary>
	private static void ReinfBadge(Button button, string kind) {
		var badge = Build.Image(button.gameObject, "AttentionBadge");
		badge.sprite = Build.Placeholder("attention");
		Build.Set(badge.gameObject.AddComponent<AttentionBadge>(), kind, true);
	}

	private static Button ReinfCloseButton(GameObject parent, System.Action onClick, params TS[] opens) {
		var close = ReinfLock(Build.Button(parent, "CloseButton", onClick), opens);
		Build.Text(close.gameObject, "Text", "×");
		return close;
	}
}
