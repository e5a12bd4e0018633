// Registers a builder for each scene of the game and for each prefab it loads; each scene's
// builder lives in its own file beside this one.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes {

	public static void RegisterAll() {
		Engine.RegisterScene(AppBoot.BootSceneName, BuildBoot);
		Engine.RegisterScene(Constants.SceneNames.Opening, BuildOpening);
		Engine.RegisterPrefab("Prefabs/Dialogs/OkDialog", BuildOkDialog);
		Engine.RegisterPrefab("Prefabs/Dialogs/YesNoDialog", BuildYesNoDialog);
		Engine.RegisterScene(Constants.SceneNames.PictBook, BuildPictBook);
		Engine.RegisterPrefab("Prefabs/BookCat", BuildBookCat);
		Engine.RegisterScene(Constants.SceneNames.Settings, BuildSettings);
		Engine.RegisterScene(Constants.SceneNames.License, BuildLicense);
		Engine.RegisterScene(Constants.SceneNames.Credit, BuildCredit);
		Engine.RegisterScene(Constants.SceneNames.ReinfMenu, BuildReinfMenu);
		Engine.RegisterScene(Constants.SceneNames.ReinfCats, BuildReinfCats);
		Engine.RegisterScene(Constants.SceneNames.ReinfForest, BuildReinfForest);
		Engine.RegisterScene(Constants.SceneNames.Home, BuildHome);
		// A folder of sprites (SpriteGroups/..., a forest's folder) loads as a SpriteGroup holding them.
		Engine.PrefabResolver = path => {
			if (!System.IO.Directory.Exists(System.IO.Path.Combine(Engine.ResourcesRoot, path))) return null;
			var sprites = Resources.LoadAll<Sprite>(path);
			if (sprites.Length == 0) return null;
			var group = new GameObject(System.IO.Path.GetFileName(path)).AddComponent<SpriteGroup>();
			Build.Set(group, "sprites", sprites);
			return group.gameObject;
		};
	}

	/// <summary>
	/// The boot scene: AppBoot and the objects that live on across scenes (fade, waiting view,
	/// dialog root with its blocking panel). They come first so their Start runs before AppBoot's.
	/// </summary>
	private static void BuildBoot() {
		var commons = Build.Node("Commons");
		commons.AddComponent<DrawnOnTop>();
		var fronts = Build.Node("Fronts", commons);
		var dialogs = Build.Node("Dialogs", fronts);
		var panel = Build.Image(dialogs, "Panel").gameObject;
		panel.AddComponent<BlockingSheet>();
		BuildDebugMenu(commons);
		var waiting = Build.Image(fronts, "WaitingView").gameObject;
		waiting.AddComponent<WaitingView>();
		var fade = Build.Image(fronts, "FadeView");
		fade.color = Color.black;
		fade.gameObject.AddComponent<FadeView>();
		// 表示中のパネル・待機画面・フェードはその下へのタップを止める
		foreach (var cover in new[] { panel, waiting, fade.gameObject }) Build.Covers(cover);
		var boot = new GameObject("AppBoot").AddComponent<AppBoot>();
		Build.Set(boot, "commons", commons);
	}

	/// <summary>
	/// The opening: the story's message box with its four outline texts, two background images that
	/// cross-fade, the blinking skip mark, and a touch area over the screen.
	/// </summary>
	private static void BuildOpening() {
		var receiver = new GameObject("SceneEventReceiver").AddComponent<OpeningSceneEventReceiver>();
		var canvas = Build.Node<Canvas>("Canvas").gameObject;
		var background = Build.Node<OpBackground>("Background", canvas);
		Build.Set(background, "backImage", Build.Image(background.gameObject, "BackImage"));
		Build.Set(background, "frontImage", Build.Image(background.gameObject, "FrontImage"));
		var control = Build.Node<OpControler>("OpControler", canvas);
		var box = Build.Node<OpMessageBox>("MessageBox", canvas);
		foreach (var side in new[] { "Top", "Bottom", "Right", "Left" }) {
			Build.Set(box, "textOutline" + side, Build.Text(box.gameObject, "TextOutline" + side));
		}
		Build.Set(box, "messageText", Build.Text(box.gameObject, "MessageText"));
		var skip = Build.Image(canvas, "Skip");
		skip.sprite = Build.Placeholder("skip");
		skip.gameObject.AddComponent<SkipButton>();
		Build.Button(canvas, "TouchArea", control.OnTouch).GetComponent<Image>().color = Color.clear;
		Build.Set(control, "messageBox", box);
		Build.Set(control, "background", background);
		Build.Set(receiver, "opControler", control);
	}
}
