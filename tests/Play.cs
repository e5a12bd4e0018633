// Drives the game through the player's own host, as a player would: boots, runs frames fast,
// taps, strokes and reads the screen. The game fixes its save folder once per process (as a
// phone's app folder is), so every test uses the same folder and a new game empties it first.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play {

	public static readonly string SaveDir = Path.Combine(Path.GetTempPath(), "nekogame-tests-" + Environment.ProcessId);

	/// <summary>The debug menu's buttons.</summary>
	public const string Menu = "/Commons/Debug/DebugMenu/Buttons/";

	/// <summary>Boots as a new launch of the app; unless the save is kept, as a first launch.</summary>
	public static void Boot(bool keepSave = false) {
		if (!keepSave && Directory.Exists(SaveDir)) Directory.Delete(SaveDir, true);
		Engine.FilesDir = Path.Combine(SaveDir, "files");
		// 新しいプロセスの起動と同じく、ゲームの常駐データを捨てる
		NDUserData.DeleteInstance();
		MasterDB.DeleteInstance();
		Dialog.DeleteInstance();
		Host.Start(SaveDir);
	}

	/// <summary>A first launch whose save the game's own NDUserData moves past the tutorial, relaunched at Home.</summary>
	public static void BootHome(Action<NDUserData> prepare = null) {
		Boot();
		NDUserData.Instance.SetTutorialState(Constants.TutorialState.Tutorial_End);
		prepare?.Invoke(NDUserData.Instance);
		Relaunch();
		Wait(2);
	}

	public static void Wait(float seconds) {
		Host.Wait(seconds, false);
	}

	/// <summary>Taps and fails the test when nothing at path could be tapped.</summary>
	public static void Tap(string path) {
		Assert.True(Host.Tap(path), "tap " + path);
	}

	/// <summary>Taps the named buttons of the open debug menu.</summary>
	public static void Press(params string[] buttons) {
		foreach (var b in buttons) Tap(Menu + b + "Button");
	}

	public static bool Shown(string path) => GameObject.Find(path) != null;
	public static string Text(string path) => GameObject.Find(path).GetComponent<Text>().text;

	/// <summary>What the game printed to stderr (logs, ads, shares) while act ran.</summary>
	public static string Captured(Action act) {
		var was = Console.Error;
		var sw = new StringWriter();
		Console.SetError(sw);
		try { act(); } finally { Console.SetError(was); }
		return sw.ToString();
	}

	/// <summary>Quits as the phone would and starts again with the same save.</summary>
	public static void Relaunch() {
		Host.Quit();
		Boot(true);
	}
}
