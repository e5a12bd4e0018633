// The debug menu among the boot scene's persistent objects: the button that opens it, its grid of
// tool buttons, and the FPS and log views beside it.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes {

	/// <summary>
	/// Commons/Debug: DebugButton opens DebugMenu, whose "Buttons" grid holds one button per
	/// OnPress handler (named after it, e.g. AddNPButton); FpsView and LogView are its siblings.
	/// </summary>
	private static void BuildDebugMenu(GameObject commons) {
		var root = Build.Node("Debug", commons);
		DebugMenu menu = null;
		Build.Text(Build.Button(root, "DebugButton", () => menu.gameObject.SetActive(true)).gameObject, "Text", "Debug");
		menu = Build.Node<DebugMenu>("DebugMenu", root);
		var grid = Build.Node<GridLayoutGroup>("Buttons", menu.gameObject);
		grid.cellSize = new Vector2(200, 80);
		grid.spacing = new Vector2(10, 10);
		grid.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
		grid.constraintCount = 3;
		foreach (var (label, press) in new (string, Action)[] {
			("Close", menu.OnPressClose), ("Restart", menu.OnPressRestart), ("Tutorial restart", menu.OnPressReset),
			("FPS", menu.OnPressFps), ("Log", menu.OnPressLog), ("Magic +1", menu.OnPressFuelOneRecovery),
			("Magic full", menu.OnPressFuelRecovery), ("Magic empty", menu.OnPressFuelEmpty),
			("NP +999999999", menu.OnPressAddNP), ("NP x2", menu.OnPress2TimesNP), ("NP x10", menu.OnPress10TimesNP),
			("NP /2", menu.OnPressHalfNP), ("NP 0", menu.OnPressZeroNP), ("Cats +10", menu.OnPressCatCountPlus),
			("Butterfly", menu.OnPressFeverButterfly), ("Lottery 1", menu.OnPressInitType1), ("Lottery 2", menu.OnPressInitType2),
			("Interstitial", menu.OnPressInAdTest), ("Movie", menu.OnPressAdfuriTest) }) {
			Build.Text(Build.Button(grid.gameObject, press.Method.Name.Substring("OnPress".Length) + "Button", press).gameObject, "Text", label);
		}
		Build.Text(menu.gameObject, "DeviceToken").gameObject.AddComponent<DeviceTokenView>();

		var fps = Build.Node<FpsView>("FpsView", root);
		Build.Set(fps, "Output", Build.Text(fps.gameObject, "Text"));

		var log = Build.Node<DebugLogView>("LogView", root);
		Build.Text(Build.Image(log.gameObject, "Frame").gameObject, "Text");
		Build.Text(log.gameObject, "PageTextField");
		Build.Text(Build.Button(log.gameObject, "UpButton", log.OnPressUpButton).gameObject, "Text", "Up");
		Build.Text(Build.Button(log.gameObject, "DownButton", log.OnPressDownButton).gameObject, "Text", "Down");
		var simple = Build.Node<Toggle>("SimpleToggle", log.gameObject);
		simple.isOn = false;
		simple.onValueChanged.AddListener(log.SimpleToggleValueChange);
		Build.Text(simple.gameObject, "Label", "Simple");
	}
}
