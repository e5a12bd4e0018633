/*
 * Builds the forest list with one cell per location record and removes a cell's lock when a forest
 * is bought. Start hands control to the tutorial controller's CreatedList.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ReinfocementForestListView : MonoBehaviour {

	// チュートリアルコントローラー
	[SerializeField]
	private ReinfForestTutorialController rForestTutorialController;
	// cell配置のprefab
	[SerializeField] GameObject cellPrefab;
	//cell表示配置に必要な親オブジェクト(Content)
	[SerializeField] Transform content;
	//モデルチェンジ表示用オブジェクト
	[SerializeField] GameObject forestWindow;

	//読み込んだ時のロック解除エリア
	int beforeUnlockLoca;
	//cellの配列リスト
	ReinfocementForestLisViewCell[] listCell;
	//ユーザ情報
	NDUserData ndUserData;

	//初期化
	public void Initialize() {

		//ユーザ情報を引き出し
		ndUserData = NDUserData.Instance;
		//現在のアンロック情報を保持しておく
		beforeUnlockLoca = ndUserData.GetUnlockLocation();

		MasterDB masterDB = MasterDB.Instance;
		MasterTable<LocationMasterRecord> tbl = masterDB.LocaTable;

		MasterTable<LocationMasterRecord>.JudgeDelegate judge = delegate(LocationMasterRecord record){
			return true;
		};
		// The judge accepts every record, so locaNum is the total forest count.
		List<LocationMasterRecord> records_list = tbl.Find(judge);

		//森の数を取得
		int locaNum = records_list.Count;
		listCell = new ReinfocementForestLisViewCell[locaNum];
		//セル作成関数に渡す
		for(int i = 0; i < locaNum; i++){
			// Cells are created in record order; index i becomes the cell with id i+1.
			GameObject item = Instantiate<GameObject>(cellPrefab);
			item.transform.SetParent(content);
			item.transform.localPosition = Vector3.zero;
			item.transform.localScale = Vector3.one;
			listCell[i] = item.GetComponent<ReinfocementForestLisViewCell>();
			listCell[i].Initialize(i);
		}
	}

	//アンロック用の森番号の取得
	//番号から解除
	public void UpdateLoca(int id){
		// The id argument is not read. The cell whose index equals the unlock level, which has id
		// level+1, loses its lock, matching the cell's rule of showing one forest past the level.
		// Example: after unlocking forest 3, index 3 (Forest_4) is unlocked; the length check
		// skips this past the last cell.
		if (listCell.Length > ndUserData.GetUnlockLocation()) {
			listCell[ndUserData.GetUnlockLocation()].Unlock ();
		}
	}

	//チュートリアル開始用
	public void Start()
	{
		// チュートリアル開始する
		rForestTutorialController.CreatedList();
	}

}
