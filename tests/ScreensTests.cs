// The picture book, settings, licence and credit screens, reached from Home as a player would.
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test boots straight to Home through Play and then taps through the screens by scene object
/// path, so a renamed or moved object in a scene breaks the matching path string here.
/// </summary>
public class ScreensTests {

	/// <summary>
	/// Book cells are named "No_" plus the cat id, so tests append an id to this prefix to reach a
	/// cell or its New badge.
	/// </summary>
	const string Contents = "Canvas/PictureBook/PictureBookBG/ScrollView/Contents/";

	/// <summary>
	/// Gives the save 1234 NP and, for each id, a book entry and one acquisition, then hands the
	/// same data to more, which may be null; with ids 2, 5 and 9 the save holds three cats caught
	/// once each, which the user info tab later shows as 3 and 1234NP.
	/// </summary>
	static void BootWithCats(Action<NDUserData> more, params int[] ids) {
		Play.BootHome(d => {
			d.AddMoney(1234);
			foreach (var id in ids) {
				d.SetCatBookInfo(id);
				d.AddAcquisitionCatCount(id);
			}
			more?.Invoke(d);
		});
	}

	/// <summary>
	/// Waits two seconds by default; tests pass 3 where a close goes back to Home and 0.2 for a
	/// switch between tabs.
	/// </summary>
	static void Go(string button, float seconds = 2) {
		Play.Tap(button);
		Play.Wait(seconds);
	}

	/// <summary>
	/// Throws a NullReferenceException when nothing is at path, because GameObject.Find then
	/// returns null.
	/// </summary>
	static string Sprite(string path) => GameObject.Find(path).GetComponent<Image>().sprite.name;

	[Fact]
	public void BookLightsSavedCatsAndShowsNewOnce() {
		BootWithCats(null, 2, 5);
		Go("Canvas/UI/BookButton");
		// A saved cat is drawn with a white tint and an unsaved one with any other colour.
		Assert.Equal(Color.white, GameObject.Find(Contents + "No_2").GetComponent<Image>().color);
		Assert.NotEqual(Color.white, GameObject.Find(Contents + "No_1").GetComponent<Image>().color);
		Assert.True(Play.Shown(Contents + "No_2/New"));
		Assert.False(Play.Shown(Contents + "No_1/New"));
		Go("Canvas/CloseButton", 3);
		Assert.Equal("Home", Application.loadedLevelName);
		// Two counts are expected here: the book button and the close.
		Assert.Equal(2, NDUserData.Instance.GetInAdTransitionCounter());
		Go("Canvas/UI/BookButton");
		// The New badge is gone on the second visit, so it is shown only once per saved cat.
		Assert.False(Play.Shown(Contents + "No_2/New"));
		Assert.Equal(Color.white, GameObject.Find(Contents + "No_5").GetComponent<Image>().color);
	}

	[Fact]
	public void DetailPagesNextAndPreviousWithWrap() {
		BootWithCats(null, 2, 5, 9);
		Go("Canvas/UI/BookButton");
		Play.Tap(Contents + "No_1");
		// An unsaved cell opens no detail view.
		Assert.False(Play.Shown("Canvas/CatDetailView"));
		Play.Tap(Contents + "No_9");
		Assert.Equal("#9", Play.Text("Canvas/CatDetailView/CatNo"));
		// One, as BootWithCats records a single acquisition per cat.
		Assert.Equal("1体", Play.Text("Canvas/CatDetailView/HarvValue"));
		Assert.Equal("star_on", Sprite("Canvas/CatDetailView/RankStar/Star1"));
		Assert.Equal("star_off", Sprite("Canvas/CatDetailView/RankStar/Star2"));
		// The detail pages run in id order 2, 5, 9: Next from 9 wraps round to 2, Prev from 2
		// wraps back to 9, and Prev from 9 steps to 5.
		Play.Tap("Canvas/CatDetailView/NextButton");
		Assert.Equal("#2", Play.Text("Canvas/CatDetailView/CatNo"));
		Play.Tap("Canvas/CatDetailView/PrevButton");
		Assert.Equal("#9", Play.Text("Canvas/CatDetailView/CatNo"));
		Play.Tap("Canvas/CatDetailView/PrevButton");
		Assert.Equal("#5", Play.Text("Canvas/CatDetailView/CatNo"));
		// No share date was set, so the share bonus message is still offered.
		Assert.True(Play.Shown("Canvas/CatDetailView/ShareMessage"));
		Play.Tap("Canvas/CatDetailView/CloseButton");
		Assert.False(Play.Shown("Canvas/CatDetailView"));
		// The black screen behind the detail must go away with it.
		Assert.False(Play.Shown("Canvas/BlackScreen"));
	}

	[Fact]
	public void DetailOfTheOnlyCatStaysOnItAndHidesTheShareBonusAfterTodaysShare() {
		BootWithCats(d => d.SetLastShareDateTime(DateTime.Now), 31);
		Go("Canvas/UI/BookButton");
		Play.Tap(Contents + "No_31");
		// With one saved cat, both Next and Prev leave the view on cat 31.
		Play.Tap("Canvas/CatDetailView/NextButton");
		Assert.Equal("#31", Play.Text("Canvas/CatDetailView/CatNo"));
		Play.Tap("Canvas/CatDetailView/PrevButton");
		Assert.Equal("#31", Play.Text("Canvas/CatDetailView/CatNo"));
		Assert.Equal("star_on", Sprite("Canvas/CatDetailView/RankStar/Star4"));
		// The share date was set to now at boot, so the bonus message stays hidden for the rest of
		// the day.
		Assert.False(Play.Shown("Canvas/CatDetailView/ShareMessage"));
	}

	[Fact]
	public void UserInfoTabShowsTitleCompletionNpTotalsAndStartDate() {
		BootWithCats(null, 2, 5, 9);
		Go("Canvas/UI/BookButton");
		Go("Canvas/UserInfoTab", 0.2f);
		const string info = "Canvas/UserInfo/UserInfoBG/";
		// Keeps the title records whose Collection is at most 3, the number of saved cats, and
		// takes the last of them as the expected title.
		var titleRecord = MasterDB.Instance.TitleTable.Find(t => t.Collection <= 3).FindLast(t => true);
		Assert.Equal("称号: " + MasterDBUtility.GetText(titleRecord.NameTmId), Play.Text(info + "TitleAndComp/Text_Title"));
		Assert.Equal("ねこコンプ率    6%", Play.Text(info + "TitleAndComp/Text_Complate"));
		// A fresh save is in location 1, so its name and thumbnail are expected here.
		Assert.Equal(MasterDBUtility.GetText(MasterDB.Instance.LocaTable.FindByPrimaryKey(1).NameTmId), Play.Text(info + "TextBG1/Forest_Title"));
		Assert.Equal("forest1_thumb", Sprite(info + "TextBG1/ForestIcon"));
		// Current and total NP both equal 1234, as money was added only once.
		Assert.Equal("1234NP", Play.Text(info + "TextBG2/TextNP"));
		Assert.Equal("1234NP", Play.Text(info + "TextBG3/TextTotalNP"));
		Assert.Equal("3匹", Play.Text(info + "TextBG4/TextTotalCatCount"));
		// The save is made in this run, so its start date is today in year, month and day form.
		Assert.Equal(DateTime.Today.ToString("yyyy年MM月dd日"), Play.Text(info + "TextBG5/TextStartDays"));
		// The book cells are hidden while the info tab is open and come back with the picture book
		// tab.
		Assert.False(Play.Shown(Contents + "No_2"));
		Go("Canvas/PictureBookTab", 0.2f);
		Assert.True(Play.Shown(Contents + "No_2"));
	}

	[Fact]
	public void SoundToggleSurvivesRestart() {
		Play.BootHome();
		Go("Canvas/UI/SettingsButton");
		Play.Tap("Canvas/SoundToggle");
		// One tap on the toggle mutes the listener at once.
		Assert.Equal(0f, AudioListener.volume);
		// The muted state must come back from the save after the relaunch.
		Play.Relaunch();
		Play.Wait(2);
		Assert.Equal(0f, AudioListener.volume);
		Go("Canvas/UI/SettingsButton");
		// The toggle opens unchecked to match the saved mute; a second tap restores full volume
		// and the stored sound state.
		Assert.False(GameObject.Find("Canvas/SoundToggle").GetComponent<Toggle>().isOn);
		Play.Tap("Canvas/SoundToggle");
		Assert.Equal(1f, AudioListener.volume);
		Assert.True(NDUserData.Instance.GetSoundState());
	}

	[Fact]
	public void StoreLinkOpensTheStorePage() {
		Play.BootHome();
		Go("Canvas/UI/SettingsButton");
		// Play.Captured collects the log written during the tap, and the test looks for the
		// OpenURL line in it.
		Assert.Contains("[OpenURL] https://apps.example/android", Play.Captured(() => Play.Tap("Canvas/AppliButton")));
	}

	[Fact]
	public void LicenceAndCreditGoBackToSettingsAndCloseToHome() {
		Play.BootHome();
		Go("Canvas/UI/SettingsButton");
		// Each pair holds a button and the scene it must load; Back from either one returns to
		// Settings.
		foreach (var (button, scene) in new[] { ("LicenseButton", "License"), ("CreditButton", "Credit") }) {
			Go("Canvas/" + button);
			Assert.Equal(scene, Application.loadedLevelName);
			Go("Canvas/BackButton");
			Assert.Equal("Settings", Application.loadedLevelName);
		}
		// Close from Licence or Credit goes straight to Home, so each pass reopens Settings at its
		// end to reach the next button.
		foreach (var button in new[] { "LicenseButton", "CreditButton" }) {
			Go("Canvas/" + button);
			Go("Canvas/CloseButton", 3);
			Assert.Equal("Home", Application.loadedLevelName);
			Assert.True(Play.Shown("Canvas/UI/BookButton"));
			Go("Canvas/UI/SettingsButton");
		}
	}
}
