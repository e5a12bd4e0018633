// The host: plays Unity's part. It registers the scene and prefab builders, boots the first scene,
// runs frames and turns typed input into the taps and strokes a finger would make.
using System;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Host {

	public const float FrameTime = 1f / 30f;

	/// <summary>Registers every builder, points the app's folders at saveDir and loads the boot scene.</summary>
	public static void Start(string saveDir) {
		Engine.Reset();
		Engine.FilesDir = Path.Combine(saveDir, "files");
		Engine.CacheDir = Path.Combine(saveDir, "cache");
		Directory.CreateDirectory(Engine.FilesDir);
		Directory.CreateDirectory(Engine.CacheDir);
		NativeStandIns.Register(typeof(AppBoot).Assembly);
		Scenes.RegisterAll();
		Engine.LoadScene(AppBoot.BootSceneName);
		Engine.Step(FrameTime);
	}

	/// <summary>Runs frames for the given seconds; realTime paces them with the clock the game reads.</summary>
	public static void Wait(float seconds, bool realTime = true) {
		var started = DateTime.Now;
		int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
		for (int i = 0; i < frames; i++) {
			Engine.Step(FrameTime);
			if (realTime) {
				var due = started.AddSeconds((i + 1) * FrameTime) - DateTime.Now;
				if (due > TimeSpan.Zero) Thread.Sleep(due);
			}
		}
	}

	/// <summary>
	/// Presses the Button or Toggle at path, else sends a pointer-down to its handlers, in the next
	/// frame's input slot, and lets the frame after it run. PATH#N taps the N-th of several active objects at that path.
	/// </summary>
	public static bool Tap(string path) {
		bool done = false;
		Engine.Step(FrameTime, () => done = TapNow(path));
		Engine.Step(FrameTime);
		return done;
	}

	private static bool TapNow(string path) {
		var go = FindOne(path);
		if (go == null) return Fail("no active object at " + path);
		var cover = CoverOf(go);
		if (cover != null) return Fail("tap on " + path + " stopped by " + Engine.PathOf(cover));
		var button = go.GetComponent<Button>();
		var toggle = go.GetComponent<Toggle>();
		if (button != null) {
			if (!button.IsActive() || !button.IsInteractable()) return Fail("button not interactable: " + path);
			Touch(() => button.onClick.Invoke());
		} else if (toggle != null) {
			if (!toggle.IsInteractable()) return Fail("toggle not interactable: " + path);
			Touch(() => toggle.isOn = !toggle.isOn);
		} else {
			var handlers = go.GetComponents<IPointerDownHandler>();
			if (handlers.Length == 0) return Fail("nothing to tap at " + path);
			Touch(() => { foreach (var h in handlers) h.OnPointerDown(new PointerEventData(EventSystem.current)); });
		}
		return true;
	}

	/// <summary>A finger passing over every active object at path: pointer-enter to each.</summary>
	public static bool Swipe(string path) {
		int count = 0;
		Engine.Step(FrameTime, () => Touch(() => {
			foreach (var go in FindAll(path)) {
				if (CoverOf(go) != null) continue;
				foreach (var h in go.GetComponents<IPointerEnterHandler>()) {
					h.OnPointerEnter(new PointerEventData(EventSystem.current));
					count++;
				}
			}
		}));
		Engine.Step(FrameTime);
		return count > 0 || Fail("nothing to swipe at " + path);
	}

	/// <summary>The screen: each active Text, Image sprite and Button, by path.</summary>
	public static string Show() {
		var sb = new StringBuilder();
		foreach (var root in Engine.RootObjects) Describe(root, sb);
		return sb.ToString();
	}

	/// <summary>Closes the app as a phone would: paused, then quit.</summary>
	public static void Quit() {
		Engine.Pause(true);
		Engine.Quit();
	}

	private static GameObject FindOne(string path) {
		int hash = path.LastIndexOf('#');
		if (hash < 0) return GameObject.Find(path);
		var all = FindAll(path.Substring(0, hash));
		int n = int.Parse(path.Substring(hash + 1));
		return n >= 1 && n <= all.Count ? all[n - 1] : null;
	}

	/// <summary>The shown cover that a tap on go stops at, if any (go itself when a CanvasGroup lets touches through it).</summary>
	private static GameObject CoverOf(GameObject go) {
		for (var t = go.transform; t != null; t = t.parent) {
			var group = t.GetComponent<CanvasGroup>();
			if (group != null && !group.blocksRaycasts) return go;
		}
		foreach (var cover in UnityEngine.Object.FindObjectsOfType<Cover>()) {
			if (cover.Hides(go)) return cover.gameObject;
		}
		return null;
	}

	public static System.Collections.Generic.List<GameObject> FindAll(string path) {
		var found = new System.Collections.Generic.List<GameObject>();
		foreach (var root in Engine.RootObjects) Collect(root, path, found);
		return found;
	}

	private static void Collect(GameObject go, string path, System.Collections.Generic.List<GameObject> found) {
		if (!go.activeInHierarchy) return;
		string full = Engine.PathOf(go);
		if (full == path.TrimStart('/') || full.EndsWith("/" + path)) found.Add(go);
		foreach (Transform child in go.transform) Collect(child.gameObject, path, found);
	}

	/// <summary>Runs a finger's event as the event system does: one touch held, a handler's exception logged.</summary>
	private static void Touch(Action action) {
		Engine.TouchCount = 1;
		try { action(); }
		catch (Exception e) { Debug.LogException(e); }
		finally { Engine.TouchCount = 0; }
	}

	private static void Describe(GameObject go, StringBuilder sb) {
		if (!go.activeInHierarchy) return;
		string path = Engine.PathOf(go);
		var text = go.GetComponent<Text>();
		if (text != null && text.enabled && !string.IsNullOrEmpty(text.text)) sb.AppendLine(path + ": \"" + text.text.Replace("\n", "\\n") + "\"");
		var image = go.GetComponent<Image>();
		if (image != null && image.enabled && image.sprite != null) sb.AppendLine(path + ": [" + image.sprite.name + "]");
		var button = go.GetComponent<Button>();
		if (button != null) sb.AppendLine(path + ": <button" + (button.IsActive() && button.IsInteractable() ? "" : ", disabled") + ">");
		var toggle = go.GetComponent<Toggle>();
		if (toggle != null) sb.AppendLine(path + ": <toggle " + (toggle.isOn ? "on" : "off") + ">");
		foreach (Transform child in go.transform) Describe(child.gameObject, sb);
	}

	private static bool Fail(string message) {
		Console.Error.WriteLine("[Host] " + message);
		return false;
	}
}
