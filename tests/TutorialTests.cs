// The tutorial from Opening_End to Tutorial_End on Home, the upgrade screens and the fever,
// played as a player would; the resume from the last checkpoint after a quit; the rules it rests on.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using TS = Constants.TutorialState;

/// <summary>
/// Each test moves through the tutorial by tapping, swiping and reading messages, then checks the
/// saved tutorial state, the scene paths and where the tutorial arrow points.
/// </summary>
public class TutorialTests {

	const string Box = "Canvas/MessageBox", Cat = "Canvas/CatCage/Cat", Carton = "Canvas/UI/Carton",
		Reinf = "Canvas/UI/ReinforcementButton", NewClose = "Canvas/NewWindow/CloseButton";

	static NDUserData User => NDUserData.Instance;
	/// <summary>
	/// Reads the CatController id of every object that Host.FindAll returns at the cage path; the
	/// array is empty when the cage is.
	/// </summary>
	static int[] CatIds => Host.FindAll(Cat).Select(c => c.GetComponent<CatController>().GetCatId()).ToArray();

	/// <summary>A save whose tutorial the game's NDUserData has moved to state, relaunched at Home.</summary>
	static void At(TS state, Action<NDUserData> prepare = null) {
		// Sets the state on a fresh boot and relaunches, so the game starts up from the saved
		// state rather than from an opening already in progress.
		Play.Boot();
		User.SetTutorialState(state);
		prepare?.Invoke(User);
		Play.Relaunch();
		Play.Wait(2);
	}

	/// <summary>Reads the shown message (and any that follows at once) through with taps on the touch screen.</summary>
	static string Read() {
		string read = "";
		// Capped at 300 rounds of 0.2 seconds, about a minute, and ends as soon as the message box
		// hides.
		for (int i = 0; i < 300 && Play.Shown(Box); i++) {
			if (Play.Shown("Canvas/TouchScreen")) {
				// Text is added only on rounds where the Next image is enabled, so callers match
				// only the start of the returned string or a pattern through it.
				if (GameObject.Find(Box + "/Next").GetComponent<Image>().enabled) read += Play.Text(Box + "/Text");
				Host.Tap("Canvas/TouchScreen");
			}
			Play.Wait(0.2f);
		}
		return read;
	}

	/// <summary>The name of what the shown tutorial arrow points at.</summary>
	static string Arrow {
		get {
			var arrow = GameObject.Find("Canvas/ArrowParent/TutorialArrow(Clone)");
			// Reads the private field anchor by reflection; if TutorialArrow renames it, GetField
			// returns null and this getter throws whenever an arrow is shown.
			var anchor = typeof(TutorialArrow).GetField("anchor", BindingFlags.Instance | BindingFlags.NonPublic);
			return arrow == null ? null : ((RectTransform)anchor.GetValue(arrow.GetComponent<TutorialArrow>())).name;
		}
	}

	/// <summary>
	/// Passing null as arrow expects that no arrow is shown after the tap.
	/// </summary>
	static void Go(string path, string arrow) {
		Play.Tap(path);
		Play.Wait(2);
		Assert.Equal(arrow, Arrow);
	}

	static void CloseNewWindows() {
		while (Play.Shown(NewClose)) {
			Play.Tap(NewClose);
			Play.Wait(0.5f);
		}
	}

	[Fact]
	public void WholeTutorialFromOpeningEndToTutorialEnd() {
		At(TS.Opening_End);
		Assert.StartsWith("どこからともなく", Read());
		Assert.Equal("Cat", Arrow);
		// Select maps each path to Host.Tap's result, so the assert fails if any of the five
		// buttons takes the tap while the arrow is on the cat.
		Assert.DoesNotContain(true, new[] { Carton, Reinf, "Canvas/UI/BookButton", "Canvas/UI/SettingsButton", "Canvas/UI/ShareButton" }.Select(Host.Tap));
		Host.Swipe(Cat);
		Play.Wait(2);
		Assert.Null(Arrow);
		Play.Tap(NewClose);
		Assert.StartsWith("見事じゃ\nねこは", Read());
		Assert.Equal("Carton", Arrow);

		// 檻がいっぱいになるまでなでられず、20匹目で次のメッセージ
		for (int i = 0; i < 19; i++) Play.Tap(Carton);
		Play.Wait(8);
		// With 19 cats the swipe takes none away, so the count stays at 19 and no message appears.
		Host.Swipe(Cat);
		Play.Wait(2);
		Assert.Equal(19, CatIds.Length);
		Assert.False(Play.Shown(Box));
		Play.Tap(Carton);
		Assert.StartsWith("ずいぶん", Read());
		// After the twentieth tap the carton no longer takes taps, until the swipe empties the
		// cage.
		Assert.False(Host.Tap(Carton));
		Play.Wait(8);
		Host.Swipe(Cat);
		Play.Wait(2);
		Assert.Empty(CatIds);
		Assert.Equal("Carton", Arrow);
		Assert.Matches("(?s)^たくさんのNP.*今度は", Read());
		Assert.Equal("ReinforcementButton", Arrow);
		CloseNewWindows();

		// 矢印の先のほかは押せない
		Go(Reinf, "CatButton");
		Assert.False(Host.Tap("Canvas/ForestButton") || Host.Tap("Canvas/CloseButton"));
		Go("Canvas/CatButton", "Level2");
		Assert.False(Host.Tap("Canvas/Frame/BackButton") || Host.Tap("Canvas/Frame/CloseButton"));
		Go("Canvas/CatListView/Contents/CatListCell(Clone)/LevelButtonList/Level2", "OkButton");
		Play.Tap("Canvas/CatWindow/Frame/Button/OkButton");
		Assert.Equal(TS.Tutorial_4_ReinfCat_End, User.GetTutorialState());
		Play.Wait(1.5f);
		Assert.False(Host.Tap("Canvas/Frame/CloseButton"));
		Assert.StartsWith("ねこの魂に", Read());
		Assert.Equal("CloseButton", Arrow);
		Go("Canvas/Frame/CloseButton", "Carton");

		Assert.False(Host.Tap(Reinf));
		Play.Tap(Carton);
		// Exactly one cat must come out, and it must not be in the book yet.
		int newCat = CatIds.Single();
		Assert.False(User.GetCatBookInfo().ContainsKey(newCat));
		Play.Wait(8);
		Assert.StartsWith("おや", Read());
		Host.Swipe(Cat);
		Play.Wait(2);
		Play.Tap(NewClose);
		Assert.Matches("(?s)^森には.*次は", Read());
		Assert.Equal("ReinforcementButton", Arrow);

		Go(Reinf, "ForestButton");
		Assert.False(Host.Tap("Canvas/CatButton"));
		Go("Canvas/ForestButton", "Forest_2");
		// Only forest 2 takes the tap; forest 1 and the close do not.
		Assert.False(Host.Tap("Canvas/ForestListView/Content/Forest_1/Thumb") || Host.Tap("Canvas/Frame/CloseButton"));
		Go("Canvas/ForestListView/Content/Forest_2/Thumb", "OKButton");
		Assert.False(Host.Tap("Canvas/ForestDetail/Frame/CloseButton"));
		Play.Tap("Canvas/ForestDetail/Frame/OKButton");
		Assert.Equal(TS.Tutorial_7_ReinfForest_End, User.GetTutorialState());
		Assert.Equal("CloseButton", Arrow);
		Go("Canvas/Frame/CloseButton", null);
		// The bought forest becomes the Home background.
		Assert.Equal("forest2", GameObject.Find("Canvas/BackGround/NormalBG").GetComponent<Image>().sprite.name);
		Assert.StartsWith("見事じゃ\n魔法の力で", Read());

		// 蝶は真ん中で止まり、タップでフィーバー
		Play.Wait(5);
		Assert.StartsWith("こいつは", Read());
		Assert.Equal("FeverButterfly", Arrow);
		Play.Tap("Canvas/FeverButterfly");
		Play.Wait(3);
		Assert.StartsWith("蝶のすさまじい力", Read());
		// The 16-second wait lets the fever run out before the closing message.
		Play.Wait(16);
		Assert.StartsWith("いやはや", Read());
		Assert.Equal(TS.Tutorial_End, User.GetTutorialState());
		// Tutorial_End must be kept in the save across a relaunch.
		Play.Relaunch();
		Assert.Equal(TS.Tutorial_End, User.GetTutorialState());
	}

	[Fact]
	public void QuitMidStepResumesFromTheLastCheckpoint() {
		At(TS.Opening_End);
		Read();
		Host.Swipe(Cat);
		Play.Wait(2);
		Play.Tap(NewClose);
		Read();
		Play.Tap(Carton);
		Play.Tap(Carton);
		// Tutorial_2_Carton_Start は保存されず、Tutorial_1_RegisterCat_3 から
		Play.Relaunch();
		Play.Wait(2);
		Assert.StartsWith("見事じゃ\nねこは", Read());
		// The cage must still hold the two cats from the two carton taps.
		Assert.Equal(2, CatIds.Length);
		Assert.Equal(TS.Tutorial_2_Carton_Start, User.GetTutorialState());
		Assert.Equal("Carton", Arrow);
	}

	[Fact]
	public void QuitAtACheckpointResumesThereOnAnyScreenAndInTheFever() {
		// 100 NP is enough for forest 2, which costs 30NP.
		At(TS.Tutorial_6_LeadtoReinfForest_Start, d => d.AddMoney(100));
		Read();
		Play.Tap(Reinf);
		Play.Wait(2);
		Play.Tap("Canvas/ForestButton");
		Play.Wait(2);
		Play.Tap("Canvas/ForestListView/Content/Forest_2/Thumb");
		Play.Tap("Canvas/ForestDetail/Frame/OKButton");
		Play.Relaunch();
		Play.Wait(2);
		Assert.StartsWith("見事じゃ\n魔法の力で", Read());
		Play.Wait(1);
		// The fever's first state is saved, so the next relaunch resumes in the fever.
		Assert.Equal(TS.Tutorial_8_Fever_1, User.GetTutorialState());
		Play.Relaunch();
		Play.Wait(1);
		Assert.True(Play.Shown("Canvas/FeverButterfly"));
		Assert.False(Host.Tap("Canvas/FeverButterfly")); // 止まってメッセージが促すまでは押せない
		Play.Wait(4);
		Assert.StartsWith("こいつは", Read());
		Assert.Equal("FeverButterfly", Arrow);
	}

	[Fact]
	public void NewCatStepCallsOnlyCatsNotInTheBook() {
		// Ids of forest 1's cats, leaving out the record named "review".
		var forest = MasterDB.Instance.CatTable.Find(r => r.ForestID == 1 && r.CatName != "review").Select(r => r.Id).ToList();
		// Every one but the last id is put in the book, so the last is the only cat still new.
		At(TS.Tutorial_4_ReinfCat_End, d => forest.SkipLast(1).ToList().ForEach(d.SetCatBookInfo));
		for (int i = 0; i < 5; i++) Play.Tap(Carton);
		// All five taps must call that one missing cat; Assert.Equal compares the two sequences in
		// order.
		Assert.Equal(Enumerable.Repeat(forest.Last(), 5), CatIds);
	}
}
