/*
 * Sets up one forest button in the list. It names itself after its one-based id, loads its
 * thumbnail, and shows a lock or a "!" badge based on the user's unlock level and NP. While the
 * tutorial runs, only Forest_2 stays tappable. Pressing the button opens the ForestDetail popup
 * for this id.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class ReinfocementForestLisViewCell : MonoBehaviour {

	//ロック画像
	[SerializeField] GameObject lockObj;
	//アテンション画像
	[SerializeField] GameObject attentionObj;
	//data画像
	[SerializeField] Image thumbObj;
	//識別用ID
	int myId;
	//ユーザ情報
	NDUserData ndUserData;

	public void Initialize(int id) {

		//自身を含めた 識別名を自身のボタンにつける
		gameObject.name = "Forest_" + (id + 1);
		// The list passes a zero-based index; myId and the name are one-based, matching the
		// primary keys used to look up location records.
		myId = id + 1;


		//戻り値をデータベースから取得
		MasterDB masterDB = MasterDB.Instance;
		MasterTable<LocationMasterRecord> tbl = masterDB.LocaTable;
		LocationMasterRecord record = tbl.FindByPrimaryKey (myId);
		string spritePath = record.SpritePath;


		//画像読込から　画像を切りだし
		string spriteName = System.IO.Path.GetFileName(spritePath);
		string thumbName = spriteName + "_thumb";
		string thumbPath = spritePath + ":" + thumbName;
		StartCoroutine(this.SetThumbnail(thumbPath));

		//アンロック数の値を取得して、アンロック数と同じ数値があったらそこから上の数値まで文字情報を付与するようにする

		ndUserData = NDUserData.Instance;


		MasterTable<LocationMasterRecord>.JudgeDelegate judge = delegate(LocationMasterRecord record_tmp){
			return true;
		};
		// The judge accepts every record, so the list's count is the number of forests.
		List<LocationMasterRecord> records_list = tbl.Find(judge);


		// Example: unlock level 2 with 5 forests gives unlockID 3, so cells 1 to 3 show no lock
		// and cells 4 and 5 stay locked; the cap keeps the value at or below the forest count.
		long unlockID = ndUserData.GetUnlockLocation() + 1;
		if(unlockID >= records_list.Count) {
			unlockID = records_list.Count;
		}

		if(myId <= unlockID){
			lockObj.SetActive(false);
		}else{
			lockObj.SetActive(true);
		}

		//アンロック解除可能なら「!」を付ける
		if (myId > ndUserData.GetUnlockLocation() && ndUserData.GetMoney() >= record.Price) {
			attentionObj.SetActive (true);
		}

		//チュートリアル中ならタップを不活性化
		if (ndUserData.GetTutorialState () != Constants.TutorialState.Tutorial_End) {
			if (gameObject.name.Equals ("Forest_2")) {
				gameObject.transform.Find("Thumb").GetComponent<Button>().interactable = true;
			} else {
				gameObject.transform.Find("Thumb").GetComponent<Button>().interactable = false;
			}
		}
	}

	public void Unlock(){
		lockObj.SetActive (false);
	}


	//サムネイル読込
	IEnumerator SetThumbnail(string thumbPath)
	{
		//画像リストから読み込みに行く
		ResourceLoader loader = ResourceLoader.Instance;
		ResourceLoadOperation resource = loader.LoadAsync<Sprite>(thumbPath);
		while (resource.IsDone == false) {
			yield return null;
		}
		//読み込みが終わったので指定した位置に表示する
		thumbObj.sprite = resource.Asset as Sprite;

	}

	//森ボタン　押下
	public void OnPushButton(){

		//効果音
		SePlayer sePlayer = SePlayer.Instance;
		sePlayer.Play("Sounds/Se/button_tap/button03b");
		//詳細表示
		GameObject canvasObj = GameObject.Find("Canvas");

		//詳細画面起動と情報引き渡し
		GameObject ReinfForestDetailobj = canvasObj.transform.Find("ForestDetail").gameObject;
		ReinfForestDetailobj.SetActive(true);
		ReinfocementForestDetail ReinfForestDetail = ReinfForestDetailobj.GetComponent<ReinfocementForestDetail>();
		ReinfForestDetail.Initialize(myId);

		//チュートリアル中ならタップを不活性化
		if (ndUserData.GetTutorialState () != Constants.TutorialState.Tutorial_End) {
			// During the tutorial this button is disabled after the detail opens, and stays
			// disabled until Initialize runs again.
			gameObject.transform.Find("Thumb").GetComponent<Button>().interactable = false;
		}
	}
}
