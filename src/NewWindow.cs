/*
 * Shows a popup for newly added cats, one at a time. Each requested ID is queued, and while the
 * window is idle, Update takes the next ID, fills the text and thumbnail from master data and
 * fades in. Close then returns to idle, hiding and clearing the window only once the queue is
 * empty, so queued IDs are shown in turn.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class NewWindow : MonoBehaviour {

	[SerializeField]
	private UnityEngine.UI.Text textNumber;
	[SerializeField]
	private UnityEngine.UI.Text nameText;
	[SerializeField]
	private UnityEngine.UI.Text explanText;
	[SerializeField]
	private UnityEngine.UI.Image thumbnail;

	[SerializeField]
	private GameObject sharePrefab;

	/// <summary>
	/// Starts as RequestWait, the enum's first value, so an active window takes queued IDs at once.
	/// </summary>
	private Status status;
	
	private enum Status{
		RequestWait,
		WindowWait,
	};

	/// <summary>
	/// キャットIDのリクエストキュー
	/// </summary>
	Queue<int> requestQueue = new Queue<int>();

	/// <summary>
	/// 新規キャットリストに追加する
	/// </summary>
	/// <param name="catId"></param>
	public void StartNewWindow(int catId)
	{
		requestQueue.Enqueue(catId);

//		// SE.
		SePlayer sePlayer = SePlayer.Instance;
		sePlayer.Play(
			"Sounds/Se/new_character/crrect_answer3"
		);

		// Activating the object lets Update run, since an inactive object gets no Update calls.
		Show();
	}

	void Show() {
		gameObject.SetActive(true);
	}

    public void OnPressShareButton()
    {
        // SE.
		SePlayer sePlayer = SePlayer.Instance;
		sePlayer.Play(
			"Sounds/Se/button_tap/button03b"
        );
		
		Instantiate( sharePrefab, Vector3.zero, Quaternion.identity );
    }

    /// <summary>
    /// 閉じる.
    /// </summary>
	public void Close(){
		// Presses while no cat is on screen are ignored.
		if(status != Status.WindowWait){
            return;
		}
		status = Status.RequestWait;

		// リクエストがなくなったら消す.
		if(0 >= requestQueue.Count){
			gameObject.SetActive(false);
			Clear();
		}

//		// SE.
		SePlayer sePlayer = SePlayer.Instance;
		sePlayer.Play(
			"Sounds/Se/button_tap/button03b"
		);
	}

	void Clear(){
		textNumber.text = explanText.text = nameText.text = string.Empty;

		thumbnail.sprite = null;
		thumbnail.enabled = false;
	}

	void SetupWindow(int catId){
		Clear();
		MasterDB db = MasterDB.Instance;
		MasterTable<CatMasterRecord> table = db.CatTable;
		CatMasterRecord record = table.FindByPrimaryKey( catId );

		// Pads to three digits, for example Sort 7 becomes "007".
		textNumber.text = record.Sort.ToString("000");
		string catName = MasterDBUtility.GetText(
			record.NameTmId
		);
		string catExplain = MasterDBUtility.GetText(
			record.DescTmId
		);
		
		nameText.text = catName;
		explanText.text = catExplain;

		// テクスチャの取得.
		CatsData catsData = CatsData.Instance;
		thumbnail.sprite = catsData.GetCatThumbSprite(catId);
		thumbnail.enabled = true;
	}

	void RequestWaitUpdate(){
		if(0 < requestQueue.Count){
			int id = requestQueue.Dequeue();
			
			SetupWindow(id);
			
			// Stops later frames from taking more IDs until Close is called.
			status = Status.WindowWait;

			// 表示.
			FadeView fade = FadeView.Instance;
			fade.FadeIn(
				null
			);
		}
	}

	// Update is called once per frame
	void Update () {
		switch(status){
			case Status.RequestWait:
				RequestWaitUpdate();
				break;
			case Status.WindowWait:
				break;
		}
	}
}
