// The upgrade menu, cat upgrade and forest upgrade, played from Home with a save past the
// tutorial that holds NP and cat 1.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test starts from Home with a chosen NP, opens the upgrade menu and checks the NP, levels
/// and locations held by NDUserData after each purchase or refused tap.
/// </summary>
public class UpgradeTests {
	const string Cell = "Canvas/CatListView/Contents/CatListCell(Clone)/";
	const string Window = "Canvas/CatWindow/Frame/";
	const string Forest = "Canvas/ForestListView/Content/Forest_";

	/// <summary>
	/// Adds np to the booted save and records cat 1 as saved with one acquisition, then returns the
	/// same instance for the later checks.
	/// </summary>
	static NDUserData Home(long np) {
		Play.BootHome();
		var user = NDUserData.Instance;
		user.AddMoney(np);
		user.SetCatBookInfo(1);
		user.AddAcquisitionCatCount(1);
		return user;
	}

	static void Go(string path) {
		Play.Tap(path);
		Play.Wait(1);
	}


	[Fact]
	public void MenuBadgesFollowNpAndScreensReturnToMenuOrHome() {
		var user = Home(0);
		Go("Canvas/UI/ReinforcementButton");
		Assert.False(Play.Shown("Canvas/CatButton/AttentionBadge") || Play.Shown("Canvas/ForestButton/AttentionBadge"));
		Go("Canvas/CatButton");
		Go("Canvas/Frame/BackButton");
		Go("Canvas/ForestButton");
		Go("Canvas/Frame/BackButton");
		Go("Canvas/CloseButton");
		Assert.True(Play.Shown("Canvas/UI/ReinforcementButton"));
		// After the close no earlier scene is left to go back to.
		Assert.False(SceneChanger.Instance.HasPrev());
		Assert.Equal(2, user.GetInAdTransitionCounter()); // Home's button and the menu's close
		user.AddMoney(30);
		Go("Canvas/UI/ReinforcementButton");
		// 30 NP, the price of forest 2, lights both the cat and the forest badges.
		Assert.True(Play.Shown("Canvas/CatButton/AttentionBadge") && Play.Shown("Canvas/ForestButton/AttentionBadge"));
	}

	[Fact]
	public void CatUpgradeLevelsUpWithEnoughNpElseWarningsStay() {
		var user = Home(70);
		Go("Canvas/UI/ReinforcementButton");
		Go("Canvas/CatButton");
		Assert.Equal("Pebble", Play.Text(Cell + "Name"));
		Play.Tap(Cell + "LevelButtonList/Level2");
		// Select keeps order, so the five expected strings pair with Level, CurrentMoney,
		// AfterMoney, NeedMoney and NeedGetCat in turn.
		Assert.Equal(new[] { "1", "10", "20", "20", "1" },
			new[] { "Level", "CurrentMoney", "AfterMoney", "NeedMoney", "NeedGetCat" }.Select(n => Play.Text(Window + n + "/Text")));
		Assert.False(Play.Shown(Window + "Button/NotEnoughMoney") || Play.Shown(Window + "Button/NotEnoughGetCat"));
		Play.Tap(Window + "Button/OkButton");
		// 70 NP less the 20 needed leaves 50, and cat 1 is now level 2.
		Assert.Equal((2, 50L), (user.GetCatLevel(1), user.GetMoney()));
		Assert.True(Play.Shown(Cell + "LevelButtonList/Level2/Check"));
		Play.Tap(Cell + "Thumbnail");
		Assert.Equal("20", Play.Text(Cell + "CurrentNpFukidashi/Text"));

		// Level 3 costs 60 NP and 2 saved cats: short of NP, both warnings stay even for the cats.
		Play.Tap(Cell + "LevelButtonList/Level3");
		Assert.True(Play.Shown(Window + "Button/NotEnoughMoney") && Play.Shown(Window + "Button/NotEnoughGetCat"));
		Assert.False(Host.Tap(Window + "Button/OkButton")); // the warning lies over OK
		Assert.Equal((2, 50L), (user.GetCatLevel(1), user.GetMoney()));
		Play.Tap(Window + "Button/CloseButton");
		// 50 plus 10 makes the 60 that level 3 needs, so only the warning for two saved cats
		// remains, as only cat 1 is saved.
		user.AddMoney(10);
		Play.Tap(Cell + "LevelButtonList/Level3");
		Assert.False(Play.Shown(Window + "Button/NotEnoughMoney"));
		Assert.True(Play.Shown(Window + "Button/NotEnoughGetCat"));
	}

	[Fact]
	public void ForestUpgradeBuysForestTwoForHomeAndItsCats() {
		var user = Home(20);
		Go("Canvas/UI/ReinforcementButton");
		Go("Canvas/ForestButton");
		// Forests 1 and 2 are open in the list and forest 3 is locked while the unlock location is
		// 1.
		Assert.Equal((false, false, true), (Play.Shown(Forest + "1/Lock"), Play.Shown(Forest + "2/Lock"), Play.Shown(Forest + "3/Lock")));
		Play.Tap(Forest + "2/Thumb");
		// 20 NP is short of the 30NP price, so NG shows and OK does not take the tap.
		Assert.Equal("30NP", Play.Text("Canvas/ForestDetail/Frame/Money"));
		Assert.False(Host.Tap(Forest + "1/Thumb")); // the open detail lies over the list
		Assert.True(Play.Shown("Canvas/ForestDetail/Frame/NGButton"));
		Assert.False(Host.Tap("Canvas/ForestDetail/Frame/OKButton"));
		Play.Tap("Canvas/ForestDetail/Frame/CloseButton");
		Assert.False(Host.Tap(Forest + "3/Thumb")); // locked
		Assert.Equal(1, user.GetUnlockLocation());
		// 20 plus 1010 makes 1030; buying forest 2 for 30 leaves 1000.
		user.AddMoney(1010);
		Go("Canvas/Frame/BackButton"); // the list sets its badges by the NP it finds
		Go("Canvas/ForestButton");
		Play.Tap(Forest + "1/Thumb");
		// An owned forest shows its number and an unlocked label in place of a price.
		Assert.Equal(("森の様子：1", "解放済み"), (Play.Text("Canvas/ForestDetail/Frame/Number"), Play.Text("Canvas/ForestDetail/Frame/Money")));
		Play.Tap("Canvas/ForestDetail/Frame/CloseButton");
		Play.Tap(Forest + "2/Thumb");
		Assert.False(Play.Shown("Canvas/ForestDetail/Frame/NGButton"));
		Play.Tap("Canvas/ForestDetail/Frame/OKButton");
		Assert.Equal((2, 2, 1000L), (user.GetCurrentLocation(), user.GetUnlockLocation(), user.GetMoney()));
		Assert.False(Play.Shown(Forest + "3/Lock"));
		Assert.True(Play.Shown(Forest + "3/AttentionBadge")); // 1000 NP left buys forest 3

		Go("Canvas/Frame/CloseButton");
		Assert.Equal("forest2", GameObject.Find("Canvas/BackGround/NormalBG").GetComponent<Image>().sprite.name);
		int before = user.GetCatInfoList().Count;
		Play.Tap("Canvas/UI/Carton");
		// Only the cats added by this one carton tap are checked, and each must belong to forest
		// 2.
		var cats = user.GetCatInfoList().Skip(before).ToList();
		Assert.NotEmpty(cats);
		Assert.All(cats, c => Assert.Equal(2, MasterDB.Instance.CatTable.FindByPrimaryKey(c.catId).ForestID));
	}
}
