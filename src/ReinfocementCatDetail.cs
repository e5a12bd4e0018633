/*
 * Fills the level-up window for one cat from its master record and the user's save, then spends
 * the cost and raises the level when OK is pressed. Initialize must run before the buttons, since
 * it sets the id, cost and sound player they use. After a level-up the list cell is refreshed and
 * the tutorial is told.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReinfocementCatDetail : MonoBehaviour {
	const int LEVEL_MAX = 10;

	SePlayer sePlayer;
	[SerializeField]
	ReinfCatTutorialController rCatTutorialController;
	[SerializeField]
	Text nameText;
	[SerializeField]
	Text levelText;
	[SerializeField]
	Text currentMoneyText;
	[SerializeField]
	Text afterMoneyText;
	[SerializeField]
	Text needMoneyText;
	[SerializeField]
	Text needGetCatText;
	[SerializeField]
	Text nervanaCatText;
	[SerializeField]
	Image thumbnail;
	[SerializeField]
	GameObject notEnoughMoney;
	[SerializeField]
	GameObject notEnoughGetCat;
	[SerializeField]
	ReinfocementCatList catList;

	int currentId;
	int needMoney;

	public void Initialize(int id) {
		sePlayer = SePlayer.Instance;
		currentId = id;
		var catTable = MasterDB.Instance.CatTable;
		var catRecord = catTable.FindByPrimaryKey(currentId);
		var ndUserData = NDUserData.Instance;

		nameText.text = MasterDBUtility.GetText(catRecord.NameTmId);
		int level = ndUserData.GetCatLevel(currentId);
		levelText.text = level.ToString();
		// Levels start at 1, so level 3 reads revenue index 2 now and index 3 after, and cost and
		// unlock count at index 2.
		currentMoneyText.text = catRecord.RevenueArray[level - 1].ToString();

		// At level 10 there is no next revenue to show.
		if (level + 1 > LEVEL_MAX) {
			afterMoneyText.text = "0";
		} else {
			afterMoneyText.text = catRecord.RevenueArray[level].ToString();
		}
		needMoney = catRecord.CostArray[level - 1];
		int needCat = catRecord.UnlockCountArray[level - 1];
		needMoneyText.text = needMoney.ToString();
		needGetCatText.text = needCat.ToString();
		nervanaCatText.text = ndUserData.GetAcquisitionCatCount(id).ToString();
		var catsData = CatsData.Instance;
		thumbnail.sprite = catsData.GetCatThumbSprite(currentId);

		// Warnings are only hidden here; Reset shows them again when the window closes, so the
		// next open starts with both shown.
		if (ndUserData.GetMoney() >= needMoney) {
			notEnoughMoney.SetActive(false);
			if (ndUserData.GetAcquisitionCatCount(currentId) >= needCat) {
				notEnoughGetCat.SetActive(false);
			}
		}
		rCatTutorialController.OpenDetail();
	}

	void Reset() {
		notEnoughMoney.SetActive(true);
		notEnoughGetCat.SetActive(true);
	}

	public void OnPressOKButton() {
		sePlayer.Play("Sounds/Se/new_character/crrect_answer3");
		var ndUserData = NDUserData.Instance;
		ndUserData.AddMoney(-needMoney);
		ndUserData.SetCatLevel(currentId);
		catList.UpdateLevel(currentId);
		Reset();
		gameObject.SetActive(false);
		rCatTutorialController.LevelUp();
	}

	public void OnPressCloseButton() {
		sePlayer.Play("Sounds/Se/button_tap/button03b");
		Reset();
		gameObject.SetActive(false);
	}
}
