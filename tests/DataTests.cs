// The save file, the master tables and the small parts other code calls (JSON binding,
// GameObjectPool, PathUtility, TimeUtility, TransformUtility).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Checks the save data, the master tables and the shared helpers directly rather than through
/// play. Most tests call Play.Boot first, so the save folder and the singletons start empty. Reload
/// then drops the NDUserData singleton and loads it again, so every assertion after it reads what
/// the file holds rather than what is in memory. The round-trip test saves under one culture and
/// loads under another. The other tests pin exact counts, orders, sizes and strings for the master
/// tables, the JSON binder, the pool and the path, time and transform helpers.
/// </summary>
public class DataTests {

	/// <summary>
	/// Deleting the instance before Load is what forces the next read to come from disk; a file
	/// this code has just written is expected to report false through the out flag.
	/// </summary>
	private static NDUserData Reload() {
		NDUserData.DeleteInstance();
		bool update;
		NDUserData.Instance.Load(out update);
		Assert.False(update);
		return NDUserData.Instance;
	}

	[Fact]
	public void SaveAndLoadKeepEveryField() {
		Play.Boot();
		var data = NDUserData.Instance;
		// Adding 1234 and then -34 leaves 1200 to spend, while the total read back stays 1234, so
		// the negative amount does not lower the total.
		data.AddMoney(1234);
		data.AddMoney(-34);
		data.SetMagic(77);
		data.SetCurrentLocation(2);
		data.SetUnlockLocation(3);
		data.SetCatBookInfo(11);
		// The argument is a cat id: cat 11's level is read back as 2 after the load.
		data.SetCatLevel(11);
		// Two acquisitions of cat 11 give a count of 2 for that cat and a total of 2 across all
		// cats.
		data.AddAcquisitionCatCount(11);
		data.AddAcquisitionCatCount(11);
		data.SetConfirmCat(11);
		var cat = new CatInfo();
		cat.Initialize(11, CatInfo.CatStatus.Spirit);
		data.SetCatInfoList(new List<CatInfo> { cat });
		data.SetLastShareDateTime(new DateTime(2026, 1, 2, 3, 4, 5));
		data.SetFeverState(1);
		data.SetFeverTimer(7.5f);
		data.SetSoundPlay(false);
		data.SetPushedReviewButton(true);
		data.SetTutorialState(Constants.TutorialState.Tutorial_End);
		// 保存後に端末の言語や地域が変わっても読める
		var culture = CultureInfo.CurrentCulture;
		// de-DE writes 7.5 as "7,5", so a file written with culture-dependent number or date
		// formats would misread under en-US.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		data.Save();
		CultureInfo.CurrentCulture = new CultureInfo("en-US");
		var loaded = Reload();
		// The culture is restored before any assertion can fail, so a failure does not leave de-DE
		// set for later tests.
		CultureInfo.CurrentCulture = culture;
		Assert.Equal(1200, loaded.GetMoney());
		Assert.Equal(1234, loaded.GetTotalMoney());
		Assert.Equal(77, loaded.GetLastMagic());
		Assert.Equal(2, loaded.GetCurrentLocation());
		Assert.Equal(3, loaded.GetUnlockLocation());
		Assert.Equal(2, loaded.GetCatLevel(11));
		Assert.Equal(2, loaded.GetAcquisitionCatCount(11));
		Assert.Equal(2, loaded.GetTotalCatCount());
		Assert.Contains(11, loaded.GetConfirmedCat());
		Assert.True(loaded.GetCatBookInfo().ContainsKey(11));
		var loadedCat = Assert.Single(loaded.GetCatInfoList());
		// The start time is compared with the in-memory cat's own value, so it has to survive the
		// round trip exactly.
		Assert.Equal((11, CatInfo.CatStatus.Spirit, cat.startDateTime), (loadedCat.catId, loadedCat.catStatus, loadedCat.startDateTime));
		Assert.Equal(new DateTime(2026, 1, 2, 3, 4, 5), loaded.GetLastShareDateTime());
		Assert.Equal((1, 7.5f), (loaded.GetFeverState(), loaded.GetFeverTimer()));
		Assert.False(loaded.GetSoundState());
		Assert.True(loaded.GetPushedReviewButton());
		Assert.Equal(Constants.TutorialState.Tutorial_End, loaded.GetTutorialState());
	}

	[Fact]
	public void SaveKeepsTheLastTutorialCheckpointNotTheLiveState() {
		Play.Boot();
		var data = NDUserData.Instance;
		data.SetTutorialState(Constants.TutorialState.Opening_End);
		// One step past the Opening_End checkpoint is live-only state; Save writes the checkpoint,
		// so the reload gives Opening_End.
		data.SetTutorialState(Constants.TutorialState.Opening_End + 1);
		data.Save();
		Assert.Equal(Constants.TutorialState.Opening_End, Reload().GetTutorialState());
	}

	[Fact]
	public void MasterTablesLoadAndAnswerLookups() {
		Play.Boot();
		var db = MasterDB.Instance;
		var cats = db.CatTable.Find(r => true);
		Assert.Equal(46, cats.Count);
		// Ids run 1 to 46 in order, so 47 is the first id past the end and must look up as null
		// rather than throw.
		Assert.Equal(Enumerable.Range(1, 46), cats.ConvertAll(c => c.Id));
		var review = db.CatTable.FindByPrimaryKey(36);
		Assert.Equal("review", review.CatName);
		Assert.Equal(1, review.Size);
		Assert.Equal(10, review.RevenueArray.Length);
		// Cat 36 carries one cost fewer than revenues: 10 against 9.
		Assert.Equal(9, review.CostArray.Length);
		Assert.Null(db.CatTable.FindByPrimaryKey(47));
		Assert.Equal(1, db.CatTable.FindFirst(c => c.ForestID == 1).Id);
		// Each of the 10 forests must have at least one cat.
		for (int forest = 1; forest <= 10; forest++) {
			Assert.NotEmpty(db.CatTable.Find(c => c.ForestID == forest));
		}
		var forests = db.LocaTable.Find(r => true);
		Assert.Equal(10, forests.Count);
		// Prices rise strictly with id: every forest after the first costs more than the one
		// before it.
		Assert.True(forests.TrueForAll(f => f.Id == 1 || f.Price > db.LocaTable.FindByPrimaryKey(f.Id - 1).Price));
		Assert.Equal(10, db.TitleTable.Find(r => true).Count);
		Assert.NotNull(db.TextTable.FindByPrimaryKey(review.NameTmId));
	}

	[Fact]
	public void JsonBindingReadsNumbersGivenAsTextAndNestedArrays() {
		// Money arrives as the string "42" and still binds to a number, while CatLevel is an
		// object with string keys, so its key is read back as "3".
		var info = IxbeVia.JsonUtil.BuildFromString<JsonType.MyInfo>(
			"{\"Money\":\"42\",\"SoundPlay\":true,\"CatInfoArray\":[{\"CatID\":3,\"CatStatus\":2,\"StartDateTime\":\"x\"}]," +
			"\"CatLevel\":{\"3\":4},\"ConfirmedCatArray\":[1,2]}");
		Assert.Equal(42, info.Money);
		Assert.True(info.SoundPlay);
		Assert.Equal(3, Assert.Single(info.CatInfoArray).CatID);
		Assert.Equal(4, info.CatLevel["3"]);
		Assert.Equal(new[] { 1, 2 }, info.ConfirmedCatArray);
		// null の辞書も、辞書の中の null も書ける
		string json = IxbeVia.JsonBaseImpl.ToJson(new JsonType.MyInfo { CatBookInfo = new Dictionary<string, string> { { "3", null } } });
		// Left unset, CatLevel is written as a literal null rather than dropped from the output.
		Assert.Contains("\"CatLevel\":null", json);
		Assert.Contains("\"CatBookInfo\":{\"3\":null}", json);
	}

	[Fact]
	public void GameObjectPoolLendsOnlyWhatItHoldsAndTakesItBack() {
		Play.Boot();
		var prefab = Engine.Prefab(() => new GameObject("Item"));
		// With a capacity of 2, the third request returns null rather than growing the pool.
		var pool = new GameObjectPool(prefab, 2);
		var a = pool.NewObject();
		var b = pool.NewObject();
		Assert.NotSame(a, b);
		Assert.False(a.activeSelf);
		Assert.Null(pool.NewObject());
		a.SetActive(true);
		// DeleteObject deactivates the object even though the caller activated it, and moves it
		// from used to free, giving (1, 1).
		pool.DeleteObject(a);
		Assert.False(a.activeSelf);
		Assert.Equal((1, 1), (pool.UseCount, pool.FreeCount));
		// The freed object is the next one lent out.
		Assert.Same(a, pool.NewObject());
		// DeleteObjectAll takes back everything lent, giving (0, 2).
		pool.DeleteObjectAll();
		Assert.Equal((0, 2), (pool.UseCount, pool.FreeCount));
	}

	[Fact]
	public void PathUtilitySplitsAssetPathsAndAnswersTheAppFolders() {
		string bundle, asset, sprite;
		bool localize;
		// The colon splits asset from sprite; with no prefix there is no bundle.
		PathUtility.AnalyzeAssetPath("Sprites/Forests/forest1:forest1_thumb", out bundle, out asset, out sprite, out localize);
		Assert.Equal((null, "Sprites/Forests/forest1", "forest1_thumb", false), (bundle, asset, sprite, localize));
		// With the "@A:" prefix, the part before the slash becomes the bundle "ui", and the rest
		// splits into asset "icons" and sprite "cat".
		PathUtility.AnalyzeAssetPath("@A:ui/icons:cat", out bundle, out asset, out sprite, out localize);
		Assert.Equal(("ui", "icons", "cat"), (bundle, asset, sprite));
		// A path with no colon gives a null sprite.
		PathUtility.AnalyzeAssetPath("Sprites/bigcloud", out bundle, out asset, out sprite, out localize);
		Assert.Equal(("Sprites/bigcloud", null), (asset, sprite));
		// Boot sets Engine.FilesDir, so the app-folder checks only make sense after it.
		Play.Boot();
		Assert.Equal(Path.GetFullPath(Engine.FilesDir), Path.GetFullPath(PathUtility.GetPersistentDataPath()));
		Assert.True(Directory.Exists(PathUtility.GetTemporaryCachePath()));
	}

	[Fact]
	public void TimeAndScreenUtilities() {
		// TimeUtility is read first, so the second read can be up to one second later, never
		// earlier: the difference is -1 or 0.
		Assert.InRange(TimeUtility.NowUnixTime() - DateTimeOffset.UtcNow.ToUnixTimeSeconds(), -1, 0);
		Assert.Equal(DateTimeKind.Utc, TimeUtility.NowUTC().Kind);
		Play.Boot();
		var cam = new GameObject("Main Camera").AddComponent<Camera>();
		// With a fresh camera the origin is on screen, while x = Screen.width is off it; passing
		// (0.1, 0) keeps a point at 55% of the width on screen.
		Assert.False(TransformUtility.IsOutOfScreen(Vector3.zero, cam));
		Assert.True(TransformUtility.IsOutOfScreen(new Vector3(Screen.width, 0, 0), cam));
		Assert.False(TransformUtility.IsOutOfScreen(new Vector3(Screen.width * 0.55f, 0, 0), new Vector2(0.1f, 0), cam));
		var t = new GameObject("Moved").transform;
		t.localPosition = Vector3.one;
		t.localScale = Vector3.zero;
		// Clear resets the local position to zero and the scale to one.
		TransformUtility.Clear(t);
		Assert.Equal((Vector3.zero, Vector3.one), (t.localPosition, t.localScale));
	}
}
