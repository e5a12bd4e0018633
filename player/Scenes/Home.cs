// Home: the forest backgrounds (normal and fever), the cat cage, the UI with the carton and its
// magic meter and the menu buttons, the fever's butterfly, logo, flash, cloud and whiteout, the
// new-cat window, and the tutorial's arrow parent, message box and touch screen.
using UnityEngine;
using UnityEngine.UI;
using TS = Constants.TutorialState;

public static partial class Scenes {

	private static void BuildHome() {
		var receiver = new GameObject("SceneEventReceiver").AddComponent<HomeSceneEventReceiver>();
		var home = new GameObject("HomeController").AddComponent<HomeController>();
		new GameObject("Main Camera").AddComponent<Camera>();
		var canvas = Build.Node<Canvas>("Canvas");
		var c = canvas.gameObject;
		((RectTransform)c.transform).sizeDelta = new Vector2(640, 1136);

		// The background at sibling index 1 is the one on top.
		var backGrounds = Build.Node("BackGround", c);
		// FeverBG must be added before NormalBG, so NormalBG, the later child, is drawn above it.
		var feverBG = Build.Image(backGrounds, "FeverBG");
		feverBG.sprite = Build.Placeholder("forest_fever");
		var normalBG = Build.Image(backGrounds, "NormalBG");
		var flash = Build.Image(c, "FeverFlash");
		flash.sprite = Build.Placeholder("fever_flash");
		var cloud = Build.Image(c, "FeverCloud");
		// Unlike the placeholder sprites, this one loads from Resources, and a missing asset at
		// this path leaves the image without a sprite.
		cloud.sprite = Resources.Load<Sprite>("Sprites/bigcloud");

		var cage = Build.Node<ManyCatsController>("CatCage", c);
		((RectTransform)cage.transform).sizeDelta = new Vector2(600, 800);

		var ui = Build.Node("UI", c);
		var cartonButton = Build.Button(ui, "Carton");
		cartonButton.GetComponent<Image>().sprite = Build.Placeholder("carton");
		var carton = cartonButton.gameObject.AddComponent<Carton>();
		cartonButton.onClick.AddListener(carton.OnPressCartonButton);
		var bar = Build.Image(cartonButton.gameObject, "MagicBar");
		bar.rectTransform.sizeDelta = new Vector2(145, 16);
		Build.Set(carton, "magicBar", bar.rectTransform);
		// The node name is the field name with its first letter upper-cased: "magicMaxText"
		// becomes "MagicMaxText".
		foreach (var field in new[] { "magicText", "magicMaxText", "recoveryTimeText" }) {
			Build.Set(carton, field, Build.Text(cartonButton.gameObject, char.ToUpper(field[0]) + field.Substring(1)));
		}
		var swipeLog = Build.Text(ui, "SwipeLog", "ねこがいっぱい！なでて救ってあげよう").gameObject;
		swipeLog.SetActive(false);
		Build.Set(carton, "swipeLogObj", swipeLog);
		Build.Set(carton, "cartonButton", cartonButton);
		Build.Set(carton, "manyCatsController", cage);
		var movie = HomeButton(ui, "MovieButton", home.OnPressMovieButton, "動画で魔力回復");
		Build.Set(carton, "movieButton", movie.gameObject);
		// Only this button passes tutorial states, so it stays usable in the steps that lead into
		// the cat and forest upgrades.
		var reinforcement = HomeButton(ui, "ReinforcementButton", home.OnPressReinforcementButton, "魔法",
			TS.Tutorial_4_ReinfCat_Start, TS.Tutorial_7_ReinfForest_Start);
		HomeButton(ui, "BookButton", home.OnPressBookButton, "図鑑");
		HomeButton(ui, "SettingsButton", home.OnPressSettingsButton, "設定");
		var share = HomeButton(ui, "ShareButton", home.OnPressShareButton, "シェア");
		var shareMessageHome = Build.Text(share.gameObject, "ShareMessage", "今日はじめてのシェアで蝶がやってくる！").gameObject;
		var review = HomeButton(ui, "ReviewButton", home.OnPressReviewButton, "レビューでねこをもらう").gameObject;
		// The review button and then the whole UI start inactive.
		review.SetActive(false);
		ui.SetActive(false);

		// The butterfly is unlocked only in Tutorial_8_Fever_3.
		var butterfly = ReinfLock(Build.Button(c, "FeverButterfly"), TS.Tutorial_8_Fever_3);
		butterfly.GetComponent<Image>().sprite = Build.Placeholder("butterfly");
		var feverMove = butterfly.gameObject.AddComponent<FeverMove>();
		var logoController = Build.Node<FeverLogoController>("FeverLogoController", c);
		var logo = Build.Image(logoController.gameObject, "FeverLogo");
		logo.sprite = Build.Placeholder("fever_logo");
		logo.gameObject.AddComponent<Animator>().AddState("FeverLogo", 2f);
		var feverStart = Build.Image(c, "FeverStartImage");
		feverStart.sprite = Build.Placeholder("fever_start");

		var window = Build.Node<NewWindow>("NewWindow", c);
		var w = window.gameObject;
		w.AddComponent<Image>().sprite = Build.Placeholder("new_window");
		Build.Set(window, "textNumber", Build.Text(w, "Number"));
		Build.Set(window, "nameText", Build.Text(w, "Name"));
		Build.Set(window, "explanText", Build.Text(w, "Explanation"));
		Build.Set(window, "thumbnail", Build.Image(w, "Thumbnail"));
		Build.Set(window, "sharePrefab", SharePrefab());
		Build.Text(Build.Button(w, "CloseButton", window.Close).gameObject, "Text", "とじる");
		Build.Text(ReinfLock(Build.Button(w, "ShareButton", window.OnPressShareButton)).gameObject, "Text", "シェア");
		var shareMessageWindow = Build.Text(w, "ShareMessage", "今日はじめてのシェアで蝶がやってくる！").gameObject;

		var arrowParent = Build.Node("ArrowParent", c);
		// The message box and touch screen come after ArrowParent, so they are drawn above the
		// arrows.
		var (box, touch) = TutorialMessage(c);
		var whiteout = Build.Image(c, "Whiteout");
		whiteout.sprite = Build.Placeholder("white");
		// Alpha 0 makes the whiteout fully transparent at the start.
		whiteout.color = new Color(1f, 1f, 1f, 0f);

		var fever = Build.Node<FeverController>("FeverController", c);
		butterfly.onClick.AddListener(fever.OnPressFeverObj);
		var tutorial = Build.Node<HomeTutorialController>("TutorialController", c);
		// The new-cat window and the whiteout lie over the whole screen.
		foreach (var cover in new[] { w, whiteout.gameObject }) Build.Covers(cover);
		// FeverStartImage and both share messages are not in this list, so they start active.
		foreach (var go in new[] { flash.gameObject, cloud.gameObject, butterfly.gameObject, logo.gameObject, w, whiteout.gameObject }) {
			go.SetActive(false);
		}

		Build.Set(receiver, "homeController", home);
		// These strings must match HomeController's field names letter for letter, because a typo
		// still compiles.
		foreach (var (field, value) in new (string, object)[] {
			("homeTutorialController", tutorial), ("manyCatsController", cage), ("carton", carton), ("reviewButton", review),
			("homeUI", ui), ("backGround", normalBG.gameObject.AddComponent<BackGround>()), ("feverController", fever),
			("feverLogoController", logoController), ("sharePrefab", SharePrefab().transform), ("mainCanvas", canvas) }) {
			Build.Set(home, field, value);
		}
		// Every cat in the cage is an instance of the prefab built by BuildCat.
		Build.Set(cage, "catPrefab", Build.Prefab(BuildCat));
		Build.Set(cage, "carton", carton.transform);
		Build.Set(cage, "newWindow", window);
		Build.Set(cage, "homeTutorialController", tutorial);
		foreach (var (field, value) in new (string, object)[] {
			("homeTutorialController", tutorial), ("feverMove", feverMove), ("feverLogoController", logoController),
			("butterflyObj", butterfly.gameObject), ("manyCatsController", cage), ("FeverFlash", flash.gameObject),
			("FeverCloud", cloud.gameObject), ("whiteoutObj", whiteout.gameObject), ("NormalBG", normalBG.gameObject),
			("FeverBG", feverBG.gameObject), ("NewWindow", w), ("FeverStartImage", feverStart.gameObject),
			("ShareMessage_Home", shareMessageHome), ("ShareMessage_NewWindow", shareMessageWindow) }) {
			Build.Set(fever, field, value);
		}
		Build.Set(logoController, "homeTutorialController", tutorial);
		Build.Set(logoController, "feverController", fever);
		Build.Set(logoController, "feverLogo", logo.gameObject);
		// The names are kept exactly as the fields spell them, including "manyCatsConstroller".
		foreach (var (field, value) in new (string, object)[] {
			("messageBox", box), ("tutorialArrowPrefab", TutorialArrowPrefab()), ("touchScreenImage", touch),
			("arrowParentRectTransform", arrowParent.transform), ("manyCatsConstroller", cage), ("CartonButton", cartonButton.transform),
			("reinforcementButton", reinforcement.transform), ("feverButterflyRectTransform", butterfly.transform) }) {
			Build.Set(tutorial, field, value);
		}
	}

	/// <summary>A labelled button of Home's UI, locked by the tutorial except in the given states.</summary>
	private static Button HomeButton(GameObject parent, string name, System.Action onClick, string label, params TS[] opens) {
		// If no states are given, the button is locked in every tutorial state the lock checks.
		var button = ReinfLock(Build.Button(parent, name, onClick), opens);
		Build.Text(button.gameObject, "Text", label);
		return button;
	}

	/// <summary>
	/// The cat: its image and CanvasGroup (no touches while it flies out), CatController with the
	/// soul's animation (its pulsing "SoulBG" copy), the patience shake and the appear, nirvana and
	/// collect animations.
	/// </summary>
	private static GameObject BuildCat() {
		var cat = Build.Image(null, "Cat").gameObject;
		// CollectAnimation.Initialize looks up this CanvasGroup and fades its alpha. Without it,
		// that animation has nothing to fade.
		cat.AddComponent<CanvasGroup>().blocksRaycasts = false;
		cat.AddComponent<CatController>();
		var soulBG = Build.Image(cat, "SoulBG").gameObject;
		// The soul's background starts hidden, and SoulAnimation gets it as "Obj".
		soulBG.SetActive(false);
		Build.Set(cat.AddComponent<SoulAnimation>(), "Obj", soulBG);
		cat.AddComponent<PatienceAnimation>();
		cat.AddComponent<AppearanceAnimation>();
		cat.AddComponent<EnterNirvanaAnimation>();
		cat.AddComponent<CollectAnimation>();
		return cat;
	}
}
