// The debug menu's tools, the dialog queue, Spine's RotateTimeline and the kinematic shadow.
using System.Collections.Generic;
using Spine;
using UnityEngine;
using Xunit;
using Text = UnityEngine.UI.Text;

/// <summary>
/// Drives the debug menu, the dialog queue and two Spine-based parts. The first test presses each
/// money, cat, magic, fever, ad, fps and log tool in turn and checks the save or the screen, then
/// restarts and resets. The dialog tests show that queued dialogs come up one at a time, each sized
/// to its message, and that a restart drops whatever is queued. The last two build a bone or a
/// skeleton by hand and step it directly, without booting the game.
/// </summary>
public class DebugTests {

	const string Dialogs = "/Commons/Fronts/Dialogs/";

	[Fact]
	public void DebugMenuToolsDoWhatTheySay() {
		Play.BootHome();
		var nd = NDUserData.Instance;
		Play.Tap("/Commons/Debug/DebugButton");
		// Starting from zero, AddNP gives exactly 999999999.
		Play.Press("ZeroNP", "AddNP");
		Assert.Equal(999999999, nd.GetMoney());
		// 999999999 halved is 499999999.5, and the result of 500000000 shows the half is rounded
		// up.
		Play.Press("HalfNP");
		Assert.Equal(500000000, nd.GetMoney());
		// 500000000 × 2 × 10 = 10000000000.
		Play.Press("2TimesNP", "10TimesNP");
		Assert.Equal(10000000000, nd.GetMoney());
		// Two more ×10 would reach 10^12, but money stops at 999999999999, the cap.
		Play.Press("10TimesNP", "10TimesNP");
		Assert.Equal(999999999999, nd.GetMoney());
		// Half of zero stays zero.
		Play.Press("ZeroNP", "HalfNP");
		Assert.Equal(0, nd.GetMoney());
		long cats = nd.GetAcquisitionCatCount(1);
		// CatCountPlus adds 10 to cat 1's count.
		Play.Press("CatCountPlus");
		Assert.Equal(cats + 10, nd.GetAcquisitionCatCount(1));
		// Empty followed by one recovery gives 1.
		Play.Press("FuelEmpty", "FuelOneRecovery");
		Assert.Equal(1, nd.GetLastMagic());
		// Full recovery gives 100, and one more recovery does not go past it.
		Play.Press("FuelRecovery", "FuelOneRecovery");
		Assert.Equal(100, nd.GetLastMagic());
		Play.Press("FeverButterfly");
		Assert.NotNull(GameObject.Find("/Canvas/FeverButterfly"));
		Play.Press("InitType2");
		// Choosing InitType2 disables its own button while the InitType1 button stays enabled.
		Assert.Equal(2, nd.initType);
		Assert.Contains("InitType1Button: <button>", Host.Show());
		Assert.Contains("InitType2Button: <button, disabled>", Host.Show());
		string ads = Play.Captured(() => { Play.Press("InAdTest", "AdfuriTest"); Play.Wait(0.2f); });
		Assert.Contains("[Ad] interstitial shown", ads);
		Assert.Contains("[Movie] reward movie played", ads);
		Play.Press("Fps");
		Play.Wait(2);
		// After two seconds, the fps view reads 30 to 32.
		Assert.Matches("^fps 3[0-2]$", Play.Text("FpsView/Text"));
		Play.Press("Log");
		var page = GameObject.Find("LogView/PageTextField").GetComponent<Text>();
		// The backreference \1 requires both numbers in "n/n" to be equal, meaning the newest page
		// is shown when the view opens.
		var newest = System.Text.RegularExpressions.Regex.Match(page.text, @"^(\d+)/\1\n");
		Assert.True(newest.Success, page.text);
		Play.Tap("LogView/UpButton");
		// Up moves back one page, to n-1.
		Assert.StartsWith((int.Parse(newest.Groups[1].Value) - 1) + "/", page.text);
		Play.Press("ZeroNP", "AddNP", "Restart");
		Play.Wait(3);
		Assert.Equal(Constants.SceneNames.Home, Application.loadedLevelName);
		// The money set just before Restart survives it, and the debug menu is gone afterwards.
		Assert.Equal(999999999, NDUserData.Instance.GetMoney());
		Assert.Null(GameObject.Find("DebugMenu"));
		// 再起動後も広告の回数は今のセーブデータで数える
		int count = NDUserData.Instance.GetInAdTransitionCounter();
		Play.Tap("Canvas/UI/BookButton");
		Play.Wait(1);
		// Opening the book counts one scene change, and the counter wraps at 6.
		Assert.Equal((count + 1) % 6, NDUserData.Instance.GetInAdTransitionCounter());
		Play.Tap("/Commons/Debug/DebugButton");
		Play.Press("Reset");
		Play.Wait(3);
		// Reset, unlike Restart, lands on the Opening scene.
		Assert.Equal(Constants.SceneNames.Opening, Application.loadedLevelName);
	}

	[Fact]
	public void MagicToolsDoNothingOffHome() {
		Play.Boot();
		int magic = NDUserData.Instance.GetLastMagic();
		Play.Tap("/Commons/Debug/DebugButton");
		// Play.Boot leaves the tutorial state unset, so the game is not at Home: the magic tools
		// must neither throw nor change the magic.
		Assert.DoesNotContain("Exception", Play.Captured(() => Play.Press("FuelOneRecovery", "FuelRecovery", "FuelEmpty")));
		Assert.Equal(magic, NDUserData.Instance.GetLastMagic());
	}

	[Fact]
	public void LogViewKeepsTheNewestFiftyAndWraps() {
		Play.Boot();
		Play.Wait(2); // the boot's own logs are done
		// 60 messages against a limit of 50 means messages 0 to 9 must be dropped.
		for (int i = 0; i < 60; i++) Debug.Log("message " + i);
		Play.Tap("/Commons/Debug/DebugButton");
		Play.Press("Log");
		var text = GameObject.Find("LogView/Frame/Text").GetComponent<Text>();
		Assert.StartsWith("50/50\n", Play.Text("LogView/PageTextField"));
		Play.Tap("LogView/SimpleToggle");
		// The simple view ends with the message itself; the newest message is 59.
		Assert.EndsWith(" Log message 59", text.text);
		Play.Tap("LogView/DownButton");
		// From the newest entry, Down wraps around to the oldest kept entry, message 10.
		Assert.EndsWith(" Log message 10", text.text);
		Play.Tap("LogView/SimpleToggle");
		// 二つ目の記録係は記録せず、ログを壊さない
		new GameObject("DebugLogRecorder").AddComponent<DebugLogRecorder>();
		Assert.DoesNotContain("NullReferenceException", Play.Captured(() => Debug.Log("message 60")));
	}

	[Fact]
	public void DialogsShowOneAtATimeSizedToTheirMessages() {
		Play.Boot();
		var calls = new List<string>();
		Dialog.Show<OkDialog>(new OkDialog.Arguments("Hi", () => calls.Add("ok")));
		Dialog.Show<YesNoDialog>(new YesNoDialog.Arguments("Start the fever\nnow?", "Sure", "Never",
			() => calls.Add("finish 1"), v => calls.Add("select 1 " + v)));
		// Fifty characters on one line and twelve lines in all make this message large enough to
		// grow the dialog to 700 by 500.
		Dialog.Show<YesNoDialog>(new YesNoDialog.Arguments(new string('x', 50) + "\n\n\n\n\n\n\n\n\n\n\nend",
			() => calls.Add("finish 2"), v => calls.Add("select 2 " + v)));
		Play.Wait(1);
		Assert.NotNull(GameObject.Find(Dialogs + "Panel"));
		// A one-word message gives 300 by 200.
		Assert.Equal((300, 200), Size("OkDialog(Clone)"));
		// Only the first queued dialog exists; the next one waits until it closes.
		Assert.Null(GameObject.Find("YesNoDialog(Clone)"));
		Assert.Contains("Dialogs/OkDialog(Clone)/Text: \"Hi\"", Host.Show());
		Play.Tap(Dialogs + "OkDialog(Clone)/Button");
		// 閉じるアニメーションが終わるまでは残る
		Assert.NotNull(GameObject.Find(Dialogs + "OkDialog(Clone)"));
		Play.Wait(1);
		Assert.NotNull(GameObject.Find(Dialogs + "Panel"));
		// A two-line message grows the dialog slightly, to 330 by 212.
		Assert.Equal((330, 212), Size("YesNoDialog(Clone)"));
		Assert.Equal("Sure", GameObject.Find("YesNoDialog(Clone)/YesButton/Text").GetComponent<Text>().text);
		Play.Tap(Dialogs + "YesNoDialog(Clone)/YesButton");
		Play.Wait(1);
		Assert.Equal((700, 500), Size("YesNoDialog(Clone)"));
		Play.Tap(Dialogs + "YesNoDialog(Clone)/NoButton");
		Play.Wait(1);
		// Each YesNo dialog reports its selection before its finish callback.
		Assert.Equal(new[] { "ok", "select 1 Yes", "finish 1", "select 2 No", "finish 2" }, calls);
		// The shared panel goes once the queue is empty.
		Assert.Null(GameObject.Find(Dialogs + "Panel"));
		Assert.Null(GameObject.Find("YesNoDialog(Clone)"));
	}

	/// <summary>
	/// Rounding sizeDelta to whole numbers lets layout floats be compared exactly.
	/// </summary>
	static (int, int) Size(string dialog) {
		var size = ((RectTransform)GameObject.Find(Dialogs + dialog).transform).sizeDelta;
		return (Mathf.RoundToInt(size.x), Mathf.RoundToInt(size.y));
	}

	[Fact]
	public void RestartDropsQueuedDialogs() {
		Play.BootHome();
		int called = 0;
		Dialog.Show<OkDialog>(new OkDialog.Arguments("first", () => called++));
		Dialog.Show<OkDialog>(new OkDialog.Arguments("queued", () => called++));
		Play.Tap("/Commons/Debug/DebugButton");
		Play.Press("Restart");
		Play.Wait(3);
		// Neither the shown dialog nor the queued one survives the restart.
		Assert.Null(GameObject.Find("OkDialog(Clone)"));
		Dialog.Show<OkDialog>(new OkDialog.Arguments("after"));
		Play.Wait(1);
		Assert.Equal("after", GameObject.Find("OkDialog(Clone)/Text").GetComponent<Text>().text);
		Assert.NotNull(GameObject.Find(Dialogs + "Panel"));
		// Neither dropped dialog ran its callback.
		Assert.Equal(0, called);
	}

	[Fact]
	public void RotateTimelineTurnsFromSetupByTheShorterArc() {
		// Each frame value is added to the setup rotation of 10, and the change from the current
		// rotation is wrapped to the shorter arc before alpha scales it.
		var bone = new Bone(new BoneData("arm") { rotation = 10 });
		var skeleton = new Skeleton();
		skeleton.bones.Add(bone);
		var timeline = new RotateTimeline(3) { BoneIndex = 0 };
		timeline.SetFrame(0, 1, 350);
		timeline.SetFrame(1, 2, 30);
		timeline.SetFrame(2, 3, 120);
		float At(float time, float alpha = 1, float from = 10) {
			bone.rotation = from;
			timeline.Apply(skeleton, 0, time, null, alpha);
			return bone.rotation;
		}
		// Before the first frame at 1 s, the bone keeps the rotation it was given.
		Assert.Equal(10, At(0.5f));
		// The target is 10 + 350 = 360; the change of 350 from 10 is taken the short way as -10,
		// giving 0.
		Assert.Equal(0, At(1), 3);
		// Halfway from 350 to 30 the short way is 370, so the target is 380; the change of 370
		// wraps to 10, giving 20.
		Assert.Equal(20, At(1.5f), 3);
		// Halfway from 30 to 120 is 75, plus 10 gives 85.
		Assert.Equal(85, At(2.5f), 3);
		// Past the last frame, the last value holds: 10 + 120.
		Assert.Equal(130, At(4), 3);
		// Alpha 0.5 applies half of the change of 120: 10 + 60.
		Assert.Equal(70, At(4, 0.5f), 3);
		// The target is 40; from 350 the change of -310 wraps to +50, and half of that gives 375,
		// which is not reduced into 0 to 360.
		Assert.Equal(375, At(2, 0.5f, 350), 3);
		timeline.SetStepped(1);
		// A stepped frame 1 holds 30 until frame 2, so 2.5 s gives 10 + 30.
		Assert.Equal(40, At(2.5f), 3);
	}

	[Fact]
	public void KinematicShadowCopiesPosesBackFromItsHiddenCopy() {
		Engine.Reset();
		var skeleton = new GameObject("Skeleton");
		GameObject Bone(string name, GameObject parent) {
			var go = new GameObject(name);
			go.transform.SetParent(parent.transform, false);
			go.AddComponent<SkeletonUtilityBone>().boneName = name.ToLower();
			return go;
		}
		var root = Bone("Root", skeleton);
		root.transform.localScale = Vector3.one * 2;
		root.AddComponent<Rigidbody>();
		root.AddComponent<SkeletonUtilityKinematicShadow>();
		var arm = Bone("Arm", root);
		arm.AddComponent<Rigidbody>();
		arm.AddComponent<Joint>().connectedAnchor = Vector3.one;
		arm.AddComponent<Collider>();
		var tail = Bone("Tail", root);
		Engine.Step(0.02f);
		Engine.Step(0.02f);
		var copy = skeleton.transform.Find("Root(Clone)");
		Assert.Equal(HideFlags.HideInHierarchy, copy.gameObject.hideFlags);
		Assert.Null(copy.GetComponent<SkeletonUtilityKinematicShadow>());
		Assert.Empty(copy.GetComponentsInChildren<SkeletonUtilityBone>());
		Assert.Equal(2, copy.GetComponentsInChildren<Rigidbody>().Length);
		// The anchor of 1 becomes 2 on the copy, matching the root's scale of 2.
		Assert.Equal(Vector3.one * 2, copy.GetComponentInChildren<Joint>().connectedAnchor);
		// The physics parts now exist only on the copy, while all three bones remain on the
		// original.
		Assert.Empty(root.GetComponentsInChildren<Rigidbody>());
		Assert.Empty(root.GetComponentsInChildren<Joint>());
		Assert.Empty(root.GetComponentsInChildren<Collider>());
		Assert.Equal(3, root.GetComponentsInChildren<SkeletonUtilityBone>().Length);

		copy.Find("Arm").localPosition = new Vector3(1, 2, 3);
		copy.Find("Arm").localRotation = Quaternion.Euler(0, 0, 30);
		copy.Find("Tail").localPosition = new Vector3(5, 5, 5);
		root.transform.position = new Vector3(4, 0, 0);
		Engine.Step(0.02f);
		Assert.Equal(new Vector3(1, 2, 3), arm.transform.localPosition);
		Assert.Equal(30, arm.transform.localEulerAngles.z, 3);
		// Tail had no Rigidbody, so its copy's move is not written back.
		Assert.Equal(Vector3.zero, tail.transform.localPosition);
		// Moving the original root carries the copy's body to the same world position after one
		// step.
		Assert.Equal(new Vector3(4, 0, 0), copy.GetComponent<Rigidbody>().position);
	}
}
