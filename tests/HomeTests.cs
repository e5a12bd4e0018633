// Home's cat loop, played as a player would: the carton's magic, a soul that waits and grows into a
// cat, the stroke that sends it to heaven for NP, the new-cat window and the book, the cage limit,
// and the cats kept across scenes and launches.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Plays Home's cat loop with taps, swipes and waits, and checks the carton's magic text, the cat
/// sprites, the save's money and book, and the cage contents. SavedCats writes grown cats into the
/// save before BootHome relaunches, so Home starts with them already in the cage. Cats counts what
/// is currently in the cage.
/// </summary>
public class HomeTests {

	const string Carton = "Canvas/UI/Carton";

	static string Sprite(GameObject go) => go.GetComponent<Image>().sprite.name;
	static int Cats => Host.FindAll("Canvas/CatCage/Cat").Count;

	/// <summary>Saved grown cats, as a save that quit with them out would hold.</summary>
	static void SavedCats(NDUserData d, params int[] ids) {
		foreach (var id in ids) {
			var info = new CatInfo();
			info.Initialize(id, CatInfo.CatStatus.Spirit);
			d.GetCatInfoList().Add(info);
		}
	}

	[Fact]
	public void CartonSoulGrowsAndPaysItsRevenueWhenStroked() {
		Play.BootHome();
		var nd = NDUserData.Instance;
		Play.Tap(Carton);
		// A fresh save shows 99 after one tap.
		Assert.Equal("99", Play.Text(Carton + "/MagicText"));
		var cat = GameObject.Find("Canvas/CatCage/Cat");
		Play.Wait(3);
		// The cat is a soul at 3 s and grown by 7 s.
		Assert.StartsWith("ui_home_1_soul_", Sprite(cat));
		Play.Wait(4);
		Assert.DoesNotContain("soul", Sprite(cat));
		int id = cat.GetComponent<CatController>().GetCatId();
		long money = nd.GetMoney();
		Assert.True(Host.Swipe("Canvas/CatCage/Cat"));
		Play.Wait(2);
		Assert.True(cat == null);
		// Levels start at 1, so the revenue index is level - 1.
		Assert.Equal(money + MasterDB.Instance.CatTable.FindByPrimaryKey(id).RevenueArray[nd.GetCatLevel(id) - 1], nd.GetMoney());
	}

	[Fact]
	public void FirstTimeCatOpensItsWindowOnceAndEntersTheBook() {
		Play.BootHome(d => SavedCats(d, 3, 3));
		Assert.True(Host.Swipe("Canvas/CatCage/Cat"));
		Play.Wait(2);
		var record = MasterDB.Instance.CatTable.FindByPrimaryKey(3);
		// Sort is padded to three digits, so 7 becomes "007".
		Assert.Equal(record.Sort.ToString("000"), Play.Text("Canvas/NewWindow/Number"));
		Assert.Equal(MasterDBUtility.GetText(record.NameTmId), Play.Text("Canvas/NewWindow/Name"));
		Assert.Equal(MasterDBUtility.GetText(record.DescTmId), Play.Text("Canvas/NewWindow/Explanation"));
		Assert.True(NDUserData.Instance.GetCatBookInfo().ContainsKey(3));
		Assert.Equal(2, NDUserData.Instance.GetAcquisitionCatCount(3));
		Play.Tap("Canvas/NewWindow/CloseButton");
		Play.Wait(0.5f);
		// 2匹目は図鑑に載っているのでウィンドウは出ない
		Assert.Null(GameObject.Find("Canvas/NewWindow"));
	}

	[Fact]
	public void FullCageDisablesTheCartonAndAsksForStrokes() {
		// 19 saved cats plus one from the carton reach the cage limit of 20.
		Play.BootHome(d => SavedCats(d, Enumerable.Repeat(1, 19).ToArray()));
		Assert.Null(GameObject.Find("Canvas/UI/SwipeLog"));
		Play.Tap(Carton);
		Play.Wait(0.5f);
		Assert.Equal(20, Cats);
		Assert.False(Host.Tap(Carton));
		Assert.NotNull(GameObject.Find("Canvas/UI/SwipeLog"));
		// The refused tap spends no magic.
		Assert.Equal("99", Play.Text(Carton + "/MagicText"));
	}

	[Fact]
	public void EmptyMagicDisablesTheCartonUntilTimeRefillsIt() {
		Play.BootHome(d => { d.SetMagic(1); d.SetLastMagicDateTime(DateTime.Now); });
		Play.Tap(Carton);
		Assert.Equal("0", Play.Text(Carton + "/MagicText"));
		Assert.False(Host.Tap(Carton));
		Assert.Equal(1, Cats);
		// 時計が 12 秒進んだ: 5 秒に 1 回復
		NDUserData.Instance.SetLastMagicDateTime(DateTime.Now.AddSeconds(-12));
		Play.Wait(0.1f);
		// 12 s at one point per 5 s gives 2; the leftover 2 s gives nothing.
		Assert.Equal("2", Play.Text(Carton + "/MagicText"));
		Play.Tap(Carton);
		// 起動前の 2 分で 24 回復し、一度だけ数える
		Play.BootHome(d => { d.SetMagic(10); d.SetLastMagicDateTime(DateTime.Now.AddSeconds(-120)); });
		// 10 + 120 / 5 = 34, and the 2 s wait inside BootHome does not add the same time again.
		Assert.Equal("34", Play.Text(Carton + "/MagicText"));
	}

	[Fact]
	public void CatsOutComeBackAfterAnotherSceneAndARelaunch() {
		Play.BootHome(d => SavedCats(d, 5));
		Play.Tap(Carton);
		Play.Wait(1);
		Play.Tap("Canvas/UI/BookButton");
		Play.Wait(2);
		Play.Tap("Canvas/CloseButton");
		Play.Wait(3);
		// The grown cat and the carton's cat are both back after the book scene.
		Assert.Equal(2, Cats);
		Play.Relaunch();
		Play.Wait(2);
		var cats = Host.FindAll("Canvas/CatCage/Cat");
		Assert.Equal(2, cats.Count);
		Assert.Equal(5, cats[0].GetComponent<CatController>().GetCatId());
		Assert.DoesNotContain("soul", Sprite(cats[0]));
		// After the relaunch, the saved grown cat comes first and the soul is still a soul.
		Assert.StartsWith("ui_home_1_soul_", Sprite(cats[1]));
	}
}
