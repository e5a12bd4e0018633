/*
 * Shows one cat row in the upgrade list: name, rank, thumbnail and a row of level slots set from
 * the saved level. Pressing the level button opens the shared cat window found under the Canvas. A
 * second button toggles a bubble with the current revenue.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReinfocementCatLiseCell : MonoBehaviour {
	const int LEVEL_MAX = 10;

	[SerializeField]
	LevelController[] levelList;
	[SerializeField]
	Image thumbnail;
	[SerializeField]
	Text rankText;
	[SerializeField]
	Text nameText;
	[SerializeField]
	GameObject CurrentNpFukidashi;
	[SerializeField]
	Text currentMoneyText;

	int myId;
	NDUserData ndUserData;
	CatMasterRecord catRecord;
	Vector3 fukidashiPosLow = new Vector3(-138f, -165f, 0f);
	Vector3 fukidashiPosHigh = new Vector3(-138f, -90f, 0f);

	public void Initialize(int id) {
		// The list passes key minus one, so myId ends up equal to the cat's key.
		myId = id + 1;
		ndUserData = NDUserData.Instance;
		var catTable = MasterDB.Instance.CatTable;
		catRecord = catTable.FindByPrimaryKey(myId);
		nameText.text = MasterDBUtility.GetText(catRecord.NameTmId);
		rankText.text = catRecord.Rank.ToString();
		var catsData = CatsData.Instance;
		thumbnail.sprite = catsData.GetCatThumbSprite(myId);

		if (CurrentNpFukidashi.activeSelf) {
			CurrentNpFukidashi.SetActive(false);
		}
		CheckLevel();
	}

	public void CheckLevel() {
		NDUserData ndUserData = NDUserData.Instance;
		int catLevel = ndUserData.GetCatLevel(myId);
		for (int i = 0; i < levelList.Length; i++) {
			// With level 3, slots 0 to 2 are checked, slot 3 becomes the next buyable one and the
			// rest lock.
			if (i + 1 <= catLevel) {
				levelList[i].Check();
			} else if (i == catLevel) {
				levelList[i].Enough();
				SetAttention(levelList[i].attentionOpj);
			} else {
				levelList[i].Lock();
			}
		}
	}

	public void OnPressLevelButton() {
		//	グレードアップ確認ウィンドウ表示
		var sePlayer = SePlayer.Instance;
		sePlayer.Play("Sounds/Se/button_tap/button03b");
		if (CurrentNpFukidashi.activeSelf) {
			CurrentNpFukidashi.SetActive(false);
		}
		var canvas = GameObject.Find("Canvas");
		var window = canvas.transform.Find("CatWindow").gameObject;
		window.SetActive(true);
		var detail = window.gameObject.GetComponent<ReinfocementCatDetail>();
		detail.Initialize(myId);
	}

	public void OnPressShowCurrentNP() {
		int catLevel = ndUserData.GetCatLevel(myId);
		currentMoneyText.text = catRecord.RevenueArray[catLevel - 1].ToString();

		// Levels 1 to 4 place the bubble low, and higher levels place it high.
		if (catLevel >= 1 && catLevel < 5) {
			CurrentNpFukidashi.transform.localPosition = fukidashiPosLow;
		} else {
			CurrentNpFukidashi.transform.localPosition = fukidashiPosHigh;
		}
		// Each press flips the bubble between shown and hidden.
		CurrentNpFukidashi.SetActive(!CurrentNpFukidashi.activeSelf);
	}

	public void SetAttention(GameObject attentionObj) {
		NDUserData ndUserData = NDUserData.Instance;
		int catLevel = ndUserData.GetCatLevel(myId);
		// At level 10 the attention object is left as it is.
		if (LEVEL_MAX > catLevel) {
			int needMoney = catRecord.CostArray[catLevel - 1];
			int needGetCat = catRecord.UnlockCountArray[catLevel - 1];
			// Attention shows only when both the money and the acquired-cat count reach the needs
			// of the current level.
			if (needMoney <= ndUserData.GetMoney() && needGetCat <= ndUserData.GetAcquisitionCatCount(myId)) {
				attentionObj.SetActive(true);
			} else {
				attentionObj.SetActive(false);
			}
		}
	}
}
