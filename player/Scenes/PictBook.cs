// The picture book: the cat list that CatShowController fills with "Prefabs/BookCat", the cat
// detail window, and the user info tab with the texts at the paths UserInfoController finds.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes {

	/// <summary>
	/// Canvas children keep the order BookController's tab switch expects (decorations at 2 and 6,
	/// panels at 3 and 4); the tab buttons are the decorations. The detail view starts hidden.
	/// </summary>
	private static void BuildPictBook() {
		var receiver = new GameObject("SceneEventReceiver").AddComponent<ReinforcementBookSceneEventReceiver>();
		var canvas = Build.Node<Canvas>("Canvas").gameObject;
		var book = canvas.AddComponent<BookController>();
		// The child order is Background 0, Title 1, UserInfoTab 2, UserInfo 3, PictureBook 4,
		// CloseButton 5 and PictureBookTab 6. A node inserted before any of these shifts the
		// indices BookController relies on.
		Build.Image(canvas, "Background");
		Build.Text(canvas, "Title", "ずかん");
		// The string passed to ButtonTouch equals the name of the panel node built below.
		// PictureBook follows the same rule.
		var userInfoTab = Build.Button(canvas, "UserInfoTab", () => book.ButtonTouch("UserInfo"));
		Build.Text(userInfoTab.gameObject, "Text", "ユーザー情報");

		var userInfo = Build.Node("UserInfo", canvas);
		var userInfoBG = Build.Image(userInfo, "UserInfoBG").gameObject;
		var info = userInfoBG.AddComponent<UserInfoController>();
		var titleAndComp = Build.Node<TitleAndComp>("TitleAndComp", userInfoBG).gameObject;
		Build.Text(titleAndComp, "Text_Title");
		Build.Text(titleAndComp, "Text_Complate");
		var forest = Build.Image(userInfoBG, "TextBG1").gameObject;
		Build.Set(info, "bathIcon", Build.Image(forest, "ForestIcon"));
		Build.Text(forest, "Forest_Title");
		Build.Text(forest, "Forest_Info");
		// Each row holds the background node, the text node's name that UserInfoController looks
		// up, and the fixed label beside it.
		foreach (var (bg, name, label) in new[] { ("TextBG2", "TextNP", "NP"), ("TextBG3", "TextTotalNP", "累計NP"),
			("TextBG4", "TextTotalCatCount", "成仏させたねこ"), ("TextBG5", "TextStartDays", "はじめた日") }) {
			var line = Build.Image(userInfoBG, bg).gameObject;
			Build.Text(line, "Label", label);
			Build.Text(line, name);
		}

		var pictureBook = Build.Node("PictureBook", canvas);
		var pictureBookBG = Build.Image(pictureBook, "PictureBookBG").gameObject;
		var scrollView = Build.Node("ScrollView", pictureBookBG);
		var contents = Build.Node<CatShowController>("Contents", scrollView);
		// The arrows live on ScrollView, but their images are children of PictureBookBG.
		var arrows = scrollView.AddComponent<ArrowController>();
		Build.Set(arrows, "leftArrow", Build.Image(pictureBookBG, "LeftArrow").gameObject);
		Build.Set(arrows, "rightArrow", Build.Image(pictureBookBG, "RightArrow").gameObject);
		Build.Set(arrows, "scrollContent", contents.transform);

		Build.Text(Build.Button(canvas, "CloseButton", receiver.OnPressCloseButton).gameObject, "Text", "×");
		var pictureBookTab = Build.Button(canvas, "PictureBookTab", () => book.ButtonTouch("PictureBook"));
		Build.Text(pictureBookTab.gameObject, "Text", "ずかん");

		// The dimmer and the detail view come last, so they are drawn above the list, the tabs and
		// the close button.
		var blackScreen = Build.Image(canvas, "BlackScreen");
		// The dimmer is black at half opacity.
		blackScreen.color = new Color(0, 0, 0, 0.5f);
		blackScreen.gameObject.SetActive(false);
		var detail = Build.Node<CatDetailView>("CatDetailView", canvas);
		var d = detail.gameObject;
		// 詳細と暗幕は下の一覧やタブへのタップを止める
		Build.Covers(blackScreen.gameObject);
		Build.Covers(d);
		Build.Set(detail, "blackScreenGO", blackScreen.gameObject);
		Build.Set(detail, "catThumbnailImage", Build.Image(d, "Thumbnail"));
		Build.Set(detail, "catNoText", Build.Text(d, "CatNo"));
		Build.Set(detail, "catNameText", Build.Text(d, "CatName"));
		Build.Set(detail, "catDescText", Build.Text(d, "CatDesc"));
		Build.Set(detail, "catHarvValueText", Build.Text(d, "HarvValue"));
		var stars = Build.Node<RankStarView>("RankStar", d);
		var starImages = new Image[4];
		// The stars are named Star1 to Star4, and the array order is the rank order.
		for (int i = 0; i < starImages.Length; i++) starImages[i] = Build.Image(stars.gameObject, "Star" + (i + 1));
		Build.Set(stars, "starImageArray", starImages);
		Build.Set(stars, "onImage", Build.Placeholder("star_on"));
		Build.Set(stars, "offImage", Build.Placeholder("star_off"));
		Build.Set(detail, "rankStarView", stars);
		Build.Text(Build.Button(d, "PrevButton", detail.OnPrevButton).gameObject, "Text", "◀");
		Build.Text(Build.Button(d, "NextButton", detail.OnNextButton).gameObject, "Text", "▶");
		Build.Text(Build.Button(d, "CloseButton", detail.OnCloseButton).gameObject, "Text", "×");
		Build.Text(Build.Button(d, "ShareButton", detail.OnShareButton).gameObject, "Text", "シェア");
		var shareMessage = Build.Text(d, "ShareMessage", "今日はじめてのシェアで蝶がやってくる！").gameObject;
		Build.Set(detail, "sharePrefab", SharePrefab());
		// The detail view is wired while active and hidden only at the end. The dimmer is hidden
		// on its own and handed over as blackScreenGO.
		d.SetActive(false);

		Build.Set(contents, "catDetailView", detail);
		Build.Set(book, "pictureBook", pictureBook);
		Build.Set(book, "userInfo", userInfo);
		Build.Set(book, "pictureBookBackGround", pictureBookBG);
		Build.Set(book, "userInfoBackGround", userInfoBG);
		Build.Set(book, "pictureBookDecoration", pictureBookTab.gameObject);
		Build.Set(book, "userInfoDecoration", userInfoTab.gameObject);
		Build.Set(book, "ShareMessage", shareMessage);
	}

	/// <summary>"Prefabs/BookCat": the cat's thumbnail, dark until Registration lights it, with its "New" badge.</summary>
	private static GameObject BuildBookCat() {
		var image = Build.Image(null, "BookCat");
		// The tint darkens the thumbnail to 20% brightness, with full opacity.
		image.color = new Color(0.2f, 0.2f, 0.2f, 1f);
		var cat = image.gameObject.AddComponent<BookCat>();
		image.gameObject.AddComponent<Button>().onClick.AddListener(cat.OnTap);
		Build.Image(image.gameObject, "New").sprite = Build.Placeholder("new");
		return image.gameObject;
	}
}
