// The upgrade menu, cat upgrade and forest upgrade, played from Home with a save past the
// tutorial (or at the tutorial's upgrade steps) that holds NP and cat 1.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using TS = Constants.TutorialState;

public class UpgradeTests {
	const string Cell = "Canvas/CatListView/Contents/CatListCell(Clone)/";
	const string Window = "Canvas/CatWindow/Frame/";
	const string Forest = "Canvas/ForestListView/Content/Forest_";

	static NDUserData Home(long np, TS state = TS.Tutorial_End) {
		Play.BootHome();
		var user = NDUserData.Instance;
		user.AddMoney(np);
		user.SetCatBookInfo(1);
		user.AddAcquisitionCatCount(1);
		if (state != TS.Tutorial_End) user.SetTutorialState(state);
		return user;
	}

	static void Go(string path) {
		Play.Tap(path);
		Play.Wait(1);
	}

	static bool Shown(string path) => GameObject.Find(path) != null;
	static string Text(string path) => GameObject.Find(path).GetComponent<Text>().text;

	[Fact]
	public void MenuBadgesFollowNpAndScreensReturnToMenuOrHome() {
		var user = Home(0);
		Go("Canvas/UI/ReinforcementButton");
		Assert.False(Shown("Canvas/CatButton/AttentionBadge") || Shown("Canvas/ForestButton/AttentionBadge"));
		Go("Canvas/CatButton");
		Go("Canvas/Frame/BackButton");
		Go("Canvas/ForestButton");
		Go("Canvas/Frame/BackButton");
		Go("Canvas/CloseButton");
		Assert.True(Shown("Canvas/UI/ReinforcementButton"));
		Assert.False(SceneChanger.Instance.HasPrev());
		Assert.Equal(2, user.GetInAdTransitionCounter()); // Home's button and the menu's close
		user.AddMoney(30);
		Go("Canvas/UI/ReinforcementButton");
		Assert.True(Shown("Canvas/CatButton/AttentionBadge") && Shown("Canvas/ForestButton/AttentionBadge"));
	}

	[Fact]
	public void CatUpgradeLevelsUpWithEnoughNpElseWarningsStay() {
		var user = Home(70);
		Go("Canvas/UI/ReinforcementButton");
		Go("Canvas/CatButton");
		Assert.Equal("Pebble", Text(Cell + "Name"));
		Play.Tap(Cell + "LevelButtonList/Level2");
		Assert.Equal(new[] { "1", "10", "20", "20", "1" },
			new[] { "Level", "CurrentMoney", "AfterMoney", "NeedMoney", "NeedGetCat" }.Select(n => Text(Window + n + "/Text")));
		Assert.False(Shown(Window + "Button/NotEnoughMoney") || Shown(Window + "Button/NotEnoughGetCat"));
		Play.Tap(Window + "Button/OkButton");
		Assert.Equal((2, 50L), (user.GetCatLevel(1), user.GetMoney()));
		Assert.True(Shown(Cell + "LevelButtonList/Level2/Check"));
		Play.Tap(Cell + "Thumbnail");
		Assert.Equal("20", Text(Cell + "CurrentNpFukidashi/Text"));

		// Level 3 costs 60 NP and 2 saved cats: short of NP, both warnings stay even for the cats.
		Play.Tap(Cell + "LevelButtonList/Level3");
		Assert.True(Shown(Window + "Button/NotEnoughMoney") && Shown(Window + "Button/NotEnoughGetCat"));
		Assert.False(Host.Tap(Window + "Button/OkButton")); // the warning lies over OK
		Assert.Equal((2, 50L), (user.GetCatLevel(1), user.GetMoney()));
		Play.Tap(Window + "Button/CloseButton");
		user.AddMoney(10);
		Play.Tap(Cell + "LevelButtonList/Level3");
		Assert.False(Shown(Window + "Button/NotEnoughMoney"));
		Assert.True(Shown(Window + "Button/NotEnoughGetCat"));
	}

	[Fact]
	public void ForestUpgradeBuysForestTwoForHomeAndItsCats() {
		var user = Home(20);
		Go("Canvas/UI/ReinforcementButton");
		Go("Canvas/ForestButton");
		Assert.Equal((false, false, true), (Shown(Forest + "1/Lock"), Shown(Forest + "2/Lock"), Shown(Forest + "3/Lock")));
		Play.Tap(Forest + "2/Thumb");
		Assert.Equal("30NP", Text("Canvas/ForestDetail/Frame/Money"));
		Assert.True(Shown("Canvas/ForestDetail/Frame/NGButton"));
		Assert.False(Host.Tap("Canvas/ForestDetail/Frame/OKButton"));
		Play.Tap("Canvas/ForestDetail/Frame/CloseButton");
		Assert.False(Host.Tap(Forest + "3/Thumb")); // locked
		Assert.Equal(1, user.GetUnlockLocation());
		user.AddMoney(20);
		Play.Tap(Forest + "1/Thumb");
		Assert.Equal(("森の様子：1", "解放済み"), (Text("Canvas/ForestDetail/Frame/Number"), Text("Canvas/ForestDetail/Frame/Money")));
		Play.Tap("Canvas/ForestDetail/Frame/CloseButton");
		Play.Tap(Forest + "2/Thumb");
		Assert.False(Shown("Canvas/ForestDetail/Frame/NGButton"));
		Play.Tap("Canvas/ForestDetail/Frame/OKButton");
		Assert.Equal((2, 2, 10L), (user.GetCurrentLocation(), user.GetUnlockLocation(), user.GetMoney()));
		Assert.False(Shown(Forest + "3/Lock"));

		Go("Canvas/Frame/CloseButton");
		Assert.Equal("forest2", GameObject.Find("Canvas/BackGround/NormalBG").GetComponent<Image>().sprite.name);
		int before = user.GetCatInfoList().Count;
		Play.Tap("Canvas/UI/Carton");
		var cats = user.GetCatInfoList().Skip(before).ToList();
		Assert.NotEmpty(cats);
		Assert.All(cats, c => Assert.Equal(2, MasterDB.Instance.CatTable.FindByPrimaryKey(c.catId).ForestID));
	}

	[Fact]
	public void TutorialPointsOnlyTheWayToTheCatLevelUp() {
		var user = Home(100, TS.Tutorial_4_ReinfCat_Start);
		Go("Canvas/UI/ReinforcementButton");
		Assert.True(Shown("Canvas/ArrowParent/TutorialArrow(Clone)"));
		Assert.False(Host.Tap("Canvas/ForestButton") || Host.Tap("Canvas/CloseButton"));
		Go("Canvas/CatButton");
		Assert.False(Host.Tap("Canvas/Frame/BackButton") || Host.Tap("Canvas/Frame/CloseButton"));
		Play.Tap(Cell + "LevelButtonList/Level2");
		Play.Tap(Window + "Button/OkButton");
		Assert.Equal(TS.Tutorial_4_ReinfCat_End, user.GetTutorialState());
		Play.Wait(3);
		Play.Tap("Canvas/TouchScreen");
		Assert.False(Shown("Canvas/MessageBox"));
		Assert.True(Shown("Canvas/ArrowParent/TutorialArrow(Clone)"));
		Go("Canvas/Frame/CloseButton");
		Assert.True(Shown("Canvas/UI/ReinforcementButton"));
	}

	[Fact]
	public void TutorialPointsOnlyTheWayToForestTwo() {
		var user = Home(100, TS.Tutorial_7_ReinfForest_Start);
		Go("Canvas/UI/ReinforcementButton");
		Assert.False(Host.Tap("Canvas/CatButton"));
		Go("Canvas/ForestButton");
		Assert.False(Host.Tap(Forest + "1/Thumb") || Host.Tap("Canvas/Frame/CloseButton"));
		Play.Tap(Forest + "2/Thumb");
		Assert.False(Host.Tap("Canvas/ForestDetail/Frame/CloseButton"));
		Play.Tap("Canvas/ForestDetail/Frame/OKButton");
		Assert.Equal(TS.Tutorial_7_ReinfForest_End, user.GetTutorialState());
		Go("Canvas/Frame/CloseButton");
		Assert.Equal("forest2", GameObject.Find("Canvas/BackGround/NormalBG").GetComponent<Image>().sprite.name);
	}
}
