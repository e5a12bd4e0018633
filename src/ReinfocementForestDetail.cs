/*
 * Shows the detail popup for one forest and applies the player's choice when OK is pressed.
 * Initialize fills the texts from the location master record for the given id and hides the NG
 * button when the forest is already unlocked or affordable. It also starts the thumbnail load and
 * caches the "!" badges of this list cell and the next one. OnPressOKButton spends NP if needed,
 * records the current and unlocked forest, notifies the list view and tutorial controller, and
 * hides the popup. Both buttons call Reset before hiding, which restores the default texts and
 * button.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class ReinfocementForestDetail : MonoBehaviour {

	const string NUMBER_TEXT = "森の様子：";


	const string NP_TEXT = "NP";


	//効果音
	private SePlayer sePlayer;
	// チュートリアルコントローラー
	[SerializeField]
	private ReinfForestTutorialController rForestTutorialController;
	//画像枠
	[SerializeField] Image thumbObj;
	//ナンバーのテキスト
	[SerializeField] Text numberText;
	//タイトルのテキスト
	[SerializeField] Text titleText;
	//説明のテキスト
	[SerializeField] Text infoText;
	//NPのテキスト
	[SerializeField] Text moneyText;
	//NGボタン
	[SerializeField] GameObject ngButton;

	// listview
	[SerializeField]
	private ReinfocementForestListView forestList;

	// ロック解除時に、魔法をかける森に「!」マークを付ける処理をキャッシュ
	private GameObject currentCellAttentionBadge;
	private GameObject nextCellAttentionBadge;
	private LocationMasterRecord nextLocaRecord;

	//id取得から画像読込
	int currentId = 0;
	//NP値
	long price = 0;
	//guiがタッチされたか？
	bool isRelease;

	public void Initialize(int id) {

		sePlayer = SePlayer.Instance;

		currentId = id;

		MasterDB masterDB = MasterDB.Instance;
		MasterTable<LocationMasterRecord> tbl = masterDB.LocaTable;
		LocationMasterRecord record = tbl.FindByPrimaryKey (currentId);
		// The record for the next id; OnPressOKButton checks it for null before using it.
		nextLocaRecord = tbl.FindByPrimaryKey(currentId + 1);
		string spritePath = record.SpritePath;

		//ナンバー表示
		string numText = currentId.ToString();
		// Appends to the current text, so it relies on Reset having restored NUMBER_TEXT; for
		// example, id 3 gives "森の様子：3".
		numberText.text += numText;

		//タイトル表示
		string getLocaName = MasterDBUtility.GetText (record.NameTmId);
		titleText.text = getLocaName;

		//説明表示
		string getLocaInfo = MasterDBUtility.GetText (record.ExplanTmId);
		infoText.text = getLocaInfo;

		//NP表示
		price = record.Price;
		string textNP = price.ToString() + NP_TEXT;
		moneyText.text = textNP;

		//解放NPが表示されているならボタンを消す
		//読み込んだ所まで表示できるようにする
		//お金が足りているなら下部のボタンを消す
		NDUserData ndUserData = NDUserData.Instance;
		long unlockID = ndUserData.GetUnlockLocation();
		long money = ndUserData.GetMoney();
		// Example: with unlock level 3, id 2 is marked as already released. For id 4 with money at
		// or above the price, only the NG button is hidden and isRelease stays false, so OK will
		// charge.
		if(unlockID >= id){
			ngButton.SetActive(false);
			moneyText.text = "解放済み";
			isRelease = true;
		}else{
			if(money >= price){
				ngButton.SetActive(false);
			}
		}

		//サムネを問い合わせて、返ってきた所で表示
		string spriteName = System.IO.Path.GetFileName(spritePath);
		string thumbName = spriteName + "_popup_thumb";
		// Example: a sprite path "a/b" gives "a/b:b_popup_thumb".
		string thumbPath = spritePath + ":" + thumbName;
		StartCoroutine(this.SetThumbnail(thumbPath));
		// ロック処理のためキャッシュ
		currentCellAttentionBadge = GameObject.Find("/Canvas").transform.Find("ForestListView/Content/Forest_" + currentId + "/AttentionBadge").gameObject;
		// Cells are named Forest_ plus a one-based id, so these paths reach this forest's cell and
		// the next; the next badge is only looked up when that cell exists.
		if (GameObject.Find("/Canvas").transform.Find("ForestListView/Content/Forest_" + (currentId + 1)) != null) {
			nextCellAttentionBadge = GameObject.Find("/Canvas").transform.Find("ForestListView/Content/Forest_" + (currentId + 1) + "/AttentionBadge").gameObject;
		}
		rForestTutorialController.OpenDetail();

		
	}


	IEnumerator SetThumbnail(string thumbPath)
	{
		// 情報種を読み込みに行く
		ResourceLoader loader = ResourceLoader.Instance;
		ResourceLoadOperation resource = loader.LoadAsync<Sprite>(thumbPath);
		// Polls once per frame until loading finishes; if the asset is not a Sprite, the as cast
		// leaves the image's sprite null.
		while (resource.IsDone == false) {
			yield return null;
		}
		//読み込みが終わったので指定した位置に表示する
		thumbObj.sprite = resource.Asset as Sprite;
	}

	//閉じるボタン
	public void OnPressCloseButton(){
		sePlayer.Play("Sounds/Se/button_tap/button03b");
		Reset();
		gameObject.SetActive(false);
	}

	public void OnPressOKButton(){
		sePlayer.Play("Sounds/Se/new_character/crrect_answer3");

		NDUserData ndUserData = NDUserData.Instance;

		//ポップアップを消す
		if (!isRelease) {
			// NP移動
			ndUserData.AddMoney (-price);
			// ロックを外す
			currentCellAttentionBadge.SetActive(false);
			// 次の森がアンロックできなくなったら「!」を消す
			if (nextCellAttentionBadge != null && nextLocaRecord != null && ndUserData.GetMoney() < nextLocaRecord.Price) {
				// Hides the next forest's "!" only when the remaining NP no longer covers its
				// price.
				nextCellAttentionBadge.SetActive (false);
			}
		}
		ndUserData.SetCurrentLocation (currentId);
		Debug.Log ( "現在の森 :" + ndUserData.GetCurrentLocation() );
		// SetUnlockLocation only raises the unlock level, so choosing an earlier forest keeps it.
		ndUserData.SetUnlockLocation (currentId);
		Debug.Log ( "unlockLocation ID :" + ndUserData.GetUnlockLocation());
		Reset();
		// UpdateLoca reads the unlock level just written, so it must come after SetUnlockLocation.
		forestList.UpdateLoca (currentId);
		gameObject.SetActive(false);
		rForestTutorialController.Remodel ();

	}
	private void Reset(){
		isRelease = false;
		// Restores the prefix that Initialize appends the id to.
		numberText.text = NUMBER_TEXT;
		titleText.text = string.Empty;
		infoText.text = string.Empty;
		moneyText.text = "0NP";
		ngButton.SetActive(true);
	}
}
