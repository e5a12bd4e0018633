// The fever (butterfly, logo, whiteout, 15 s of fever, back, resumed after a quit), the
// share window and the day's share butterfly, the review bonus cat, the movie refill and the
// interstitial after every sixth scene change.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Plays the fever, share, review, movie and ad flows at Home against the host's clock. The fever
/// is read through the save's fever state and timer, the FeverBG sibling index, the effect objects
/// and the BGM clip name. Shares are read through the share window, the screenshot file and stderr.
/// Relaunch is used midway to show what the save carries across a quit.
/// </summary>
public class FeverTests {

	const string Butterfly = "/Canvas/FeverButterfly", Window = "Canvas/Share/ShareWindow/";

	/// <summary>
	/// FeverBG at sibling index 1 is taken as the fever background being the one shown.
	/// </summary>
	static bool FeverOnTop => GameObject.Find("Canvas/BackGround/FeverBG").transform.GetSiblingIndex() == 1;
	static string Music => GameObject.Find("BgmPlayer").GetComponent<AudioSource>().clip.name;

	/// <summary>The debug menu's butterfly, tapped.</summary>
	static void TapDebugButterfly() {
		Play.Tap("/Commons/Debug/DebugButton");
		Play.Press("FeverButterfly", "Close");
		Play.Tap(Butterfly);
	}

	/// <summary>Home's share button, then share and cancel in the window once it is up.</summary>
	static void Share() {
		Play.Tap("Canvas/UI/ShareButton");
		Play.Wait(0.1f);
		Play.Tap(Window + "ShareButton");
		Play.Tap(Window + "CancelButton");
		Play.Wait(0.2f);
	}

	[Fact]
	public void DebugButterflyTapRunsTheFeverWhichResumesAfterAQuitAndEndsIn15s() {
		Play.BootHome();
		var nd = NDUserData.Instance;
		TapDebugButterfly();
		// Tapping takes the butterfly away at once.
		Assert.False(Play.Shown(Butterfly));
		Assert.True(Play.Shown("Canvas/FeverLogoController/FeverLogo") && Play.Shown("Canvas/Whiteout"));
		// デバッグの蝶でも白飛びの裏でフィーバーの背景と曲に替わる
		Play.Wait(1);
		Assert.True(FeverOnTop && Play.Shown("Canvas/FeverFlash") && Play.Shown("Canvas/FeverCloud"));
		Assert.Equal("yuuhinoodori", Music);
		Play.Wait(2);
		Assert.False(Play.Shown("Canvas/FeverLogoController/FeverLogo") || Play.Shown("Canvas/Whiteout"));
		// State 3 is what the save holds once the logo and whiteout are gone.
		Assert.Equal(3, nd.GetFeverState());
		// 0.5秒おきに出て、すぐ育つ
		Play.Wait(3);
		Assert.True(nd.GetCatInfoList().Count(c => c.catStatus == CatInfo.CatStatus.Spirit) >= 3);

		Play.Relaunch();
		Play.Wait(1);
		nd = NDUserData.Instance;
		float left = nd.GetFeverTimer();
		// About 6 s of the 15 s fever have run (1 + 2 + 3), so roughly 9 s should be left; 5 to 12
		// allows for frame timing.
		Assert.True(FeverOnTop && left > 5 && left < 12, "left " + left);
		Assert.Equal("yuuhinoodori", Music);
		Play.Wait(left + 0.2f);
		Assert.True(Play.Shown("Canvas/Whiteout"));
		Assert.Equal(0, nd.GetFeverState());
		Play.Wait(3);
		Assert.False(FeverOnTop || Play.Shown("Canvas/Whiteout") || Play.Shown("Canvas/FeverFlash"));
		Assert.Equal("tsukiyonoayatsutriningyou", Music);
		// The timer is back at the full 15 s, ready for the next fever.
		Assert.Equal(15, nd.GetFeverTimer());
	}

	[Fact]
	public void ButterflyIsRolledEvery20sAndFliesOffUntapped() {
		Play.BootHome();
		// At 18 s, the first 20 s roll has not happened yet.
		Play.Wait(18);
		Assert.False(Play.Shown(Butterfly));
		// 20秒ごとに20%の抽選
		for (int s = 0; s < 800 && !Play.Shown(Butterfly); s++) Play.Wait(1);
		Assert.Equal(1, NDUserData.Instance.GetFeverState());
		// Left untapped, the butterfly is gone within 9 s and the state returns to 0.
		Play.Wait(9);
		Assert.False(Play.Shown(Butterfly));
		Assert.Equal(0, NDUserData.Instance.GetFeverState());
	}

	[Fact]
	public void ShareShowsTheCaptureAndOnlyTheDaysFirstShareBringsTheButterfly() {
		Play.BootHome();
		string png = Path.Combine(Engine.CacheDir, Capture.SCREENSHOT_NAME);
		// 閉じるだけではシェアにならない
		Play.Tap("Canvas/UI/ShareButton");
		Play.Tap(Window + "CancelButton");
		Play.Wait(0.2f);
		Assert.False(Play.Shown(Butterfly));
		Play.Tap("Canvas/UI/ShareButton");
		Play.Wait(0.1f);
		Assert.True(Play.Shown(Window + "ShareMessage"));
		// The 2×2 size is replaced by LoadImage with the file's real size.
		var tex = new Texture2D(2, 2);
		Assert.True(tex.LoadImage(File.ReadAllBytes(png)));
		Assert.Equal((Screen.width, Screen.height), (tex.width, tex.height));
		Assert.Equal(Screen.width, GameObject.Find(Window + "CaptureImage").GetComponent<Image>().sprite.texture.width);
		string said = Play.Captured(() => { foreach (var b in new[] { "ShareButton", "LINEButton", "TwitterButton" }) Play.Tap(Window + b); });
		Assert.Contains("[Share] 不思議な森でねこあつめ", said);
		// LINE の "__Internal" もネイティブの代役で呼べる
		Assert.DoesNotContain("Exception", said);
		Play.Tap(Window + "CancelButton");
		Play.Wait(0.2f);
		// Cancelling the window deletes the screenshot file.
		Assert.False(File.Exists(png));
		// The first real share of the day brings the butterfly.
		Assert.True(Play.Shown(Butterfly));
		// 蝶はやめても残る
		Play.Relaunch();
		Play.Wait(1);
		Assert.True(Play.Shown(Butterfly));
		Play.Wait(8);
		Assert.False(Play.Shown(Butterfly));
		Assert.False(Play.Shown("Canvas/UI/ShareButton/ShareMessage"));
		// A second share on the same day brings no butterfly.
		Share();
		Assert.False(Play.Shown(Butterfly));
	}

	[Fact]
	public void ShareDuringTheFeverLeavesItRunningAndKeepsTheDaysButterfly() {
		Play.BootHome();
		TapDebugButterfly();
		Play.Wait(3);
		Share();
		// A share during the fever brings no butterfly and leaves the state at 3.
		Assert.False(Play.Shown(Butterfly));
		Assert.Equal(3, NDUserData.Instance.GetFeverState());
		Play.Wait(18);
		Assert.False(FeverOnTop);
		Share();
		// After the fever, a share still brings the butterfly, so the day's first share was not
		// used up.
		Assert.True(Play.Shown(Butterfly));
	}

	[Fact]
	public void ReviewFromForest3OpensTheStoreAndGivesCat36Once() {
		Play.BootHome(d => d.SetUnlockLocation(2));
		Assert.False(Play.Shown("Canvas/UI/ReviewButton"));
		Play.BootHome(d => d.SetUnlockLocation(3));
		Assert.Contains("[OpenURL] https://review.example/app", Play.Captured(() => Play.Tap("Canvas/UI/ReviewButton")));
		Assert.True(Play.Shown("Canvas/NewWindow/Thumbnail"));
		// Cat 36 is given once.
		Assert.Equal(1, NDUserData.Instance.GetAcquisitionCatCount(36));
		Assert.False(Play.Shown("Canvas/UI/ReviewButton"));
		Play.Relaunch();
		Play.Wait(2);
		Assert.False(Play.Shown("Canvas/UI/ReviewButton"));
		// After a relaunch the button stays hidden, and cat 36 is in the book.
		Assert.True(NDUserData.Instance.GetCatBookInfo().ContainsKey(36));
	}

	[Fact]
	public void MovieButtonShowsUnder50MagicAndRefillsIt() {
		Play.BootHome(d => { d.SetMagic(50); d.SetLastMagicDateTime(DateTime.Now); });
		Assert.False(Play.Shown("Canvas/UI/MovieButton"));
		Play.Tap("Canvas/UI/Carton");
		// At 50 magic the button is hidden; one carton tap drops magic to 49 and brings it up.
		Play.Tap("Canvas/UI/MovieButton");
		Play.Wait(0.2f);
		Assert.Equal("100", Play.Text("Canvas/UI/Carton/MagicText"));
		Assert.Equal(100, NDUserData.Instance.GetLastMagic());
		Assert.False(Play.Shown("Canvas/UI/MovieButton"));
	}

	[Fact]
	public void EverySixthSceneChangeShowsAnInterstitialAndTheCountStartsAgain() {
		Play.BootHome();
		string said = Play.Captured(() => {
			for (int i = 0; i < 4; i++) {
				Play.Tap("Canvas/UI/SettingsButton");
				Play.Wait(2);
				Play.Tap("Canvas/CloseButton");
				Play.Wait(2);
			}
		});
		// 回数の末尾の数字と、広告("...shown" の n)の並び
		var ads = said.Split(Environment.NewLine).Where(l => l.StartsWith("[Ad]") || l.Contains("InAdTransitionCounter")).Select(l => l[^1]);
		// Four round trips make 8 changes: the counter logs 1 to 5, the ad line ending "n" comes
		// at the sixth, and the counter then logs 0, 1, 2.
		Assert.Equal("12345n012", string.Concat(ads));
		Assert.Equal(2, NDUserData.Instance.GetInAdTransitionCounter());
	}
}
