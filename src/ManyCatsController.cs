/*
 * Keeps the home cage's cats, pairing each CatController in catsList by index with its CatInfo in
 * catInfoList. Initialize rebuilds the saved cats and must run before Update does anything. Each
 * frame, Update collects dead cats and advances the tutorial steps that wait on the cage. During
 * fever or after the tutorial, it also adds a cat on a timer. AddCats draws ids for new cats, and
 * SetCat adds a grown one.
 */
using UnityEngine;
using System.Collections.Generic;

// ホームの檻(Canvas/CatCage)にいる猫たちを管理するクラス
public class ManyCatsController : MonoBehaviour {
	// 檻に入る猫の最大数
	private const int CatMax = 20;
	// 猫が自然に出てくる間隔(秒)、フィーバー中の間隔
	private const float AppearInterval = 10.0f;
	private const float FeverAppearInterval = 0.5f;

	[SerializeField]
	private GameObject catPrefab;
	[SerializeField]
	private Transform carton;
	[SerializeField]
	private NewWindow newWindow;
	[SerializeField]
	private HomeTutorialController homeTutorialController;

	public List<CatController> catsList = new List<CatController>();
	// catsList と同じ並び。NDUserData の猫リストそのもの
	private List<CatInfo> catInfoList = new List<CatInfo>();

	private NDUserData ndUserData;
	private bool isFever = false;
	/// <summary>
	/// Seconds until the next timed cat; it starts at the full 10 s interval.
	/// </summary>
	private float appearTime = AppearInterval;
	private bool isPreparation = false;
	// チュートリアルで回収した猫の獲得ウィンドウが閉じるのを待つ
	private bool isWaitWindow = false;
	// Tutorial_5_NewCat_Maturity のメッセージを出したか
	private bool isMaturityShown = false;

	// 保存されていた猫を復元する
	public void Initialize()
	{
		ndUserData = NDUserData.Instance;
		List<CatInfo> saved = ndUserData.GetCatInfoList();
		// The saved list is read first, then NDUserData is handed the empty catInfoList, which
		// AddCat fills back as each saved cat is recreated.
		ndUserData.SetCatInfoList(catInfoList);
		foreach (CatInfo info in saved) {
			AddCat(info);
		}
		isPreparation = true;
	}

	// ダンボールから抽選した猫をn匹出す
	public void AddCats(int count)
	{
		// Stops early when the cage fills: with 18 cats, AddCats(5) adds only 2.
		for (int i = 0; i < count && !CheckCatMax(); i++) {
			CatInfo info = new CatInfo();
			info.Initialize(DrawCatId());
			AddCat(info);
		}
	}

	// 指定IDの猫(成長済み)を出す
	public void SetCat(int catId)
	{
		CatInfo info = new CatInfo();
		info.Initialize(catId, CatInfo.CatStatus.Spirit);
		AddCat(info);
	}

	public void DeleteAllCat()
	{
		foreach (CatController cat in catsList) {
			Destroy(cat.gameObject);
		}
		catsList.Clear();
		catInfoList.Clear();
	}

	public bool CheckCatMax()
	{
		return catsList.Count >= CatMax;
	}

	public void SetFever(bool feverState)
	{
		isFever = feverState;
		foreach (CatController cat in catsList) {
			cat.SetFever(feverState);
		}
		// Cuts a pending wait short: 7 s left when fever starts becomes 0.5 s, and a wait that is
		// already shorter is kept.
		if (isFever && appearTime > FeverAppearInterval) {
			appearTime = FeverAppearInterval;
		}
	}

	public void SaveList()
	{
		ndUserData.SetCatInfoList(catInfoList);
		ndUserData.Save();
	}

	public NewWindow GetWindow()
	{
		return newWindow;
	}

	private void AddCat(CatInfo info)
	{
		CatController cat = Instantiate(catPrefab).GetComponent<CatController>();
		cat.Initialize(gameObject, carton, info, isFever);
		catsList.Add(cat);
		catInfoList.Add(info);
	}

	// 新しい猫のチュートリアルでは図鑑にない今の森の猫を出す
	private int DrawCatId()
	{
		if (ndUserData.GetTutorialState() == Constants.TutorialState.Tutorial_5_NewCat_Maturity) {
			// 図鑑にない猫を、できれば今の森から選ぶ
			List<CatMasterRecord> list = MasterDB.Instance.CatTable.Find(delegate (CatMasterRecord r) {
				return !r.CatName.Equals("review") && !ndUserData.GetCatBookInfo().ContainsKey(r.Id);
			});
			// Prefers uncatalogued cats of the current forest. With none there, it takes any
			// uncatalogued cat, and with none at all it falls back to MainLottery.
			List<CatMasterRecord> inForest = list.FindAll(r => r.ForestID == ndUserData.GetCurrentLocation());
			if (inForest.Count > 0) {
				list = inForest;
			}
			if (list.Count > 0) {
				return list[RandomUtility.GetRandom(list.Count)].Id;
			}
		}
		return ndUserData.MainLottery();
	}

	// 回収された猫を檻から出し、獲得数と図鑑を更新する
	private void Collect(int index)
	{
		CatController cat = catsList[index];
		int catId = cat.GetCatId();
		catsList.RemoveAt(index);
		// Both lists drop the same index so they stay paired.
		catInfoList.RemoveAt(index);
		Destroy(cat.gameObject);

		Constants.TutorialState state = ndUserData.GetTutorialState();
		if (state == Constants.TutorialState.Tutorial_1_RegisterCat_Start) {
			// チュートリアルは檻の"Cat"を探し続けるので、猫が消える前に状態を進める
			ndUserData.SetTutorialState(Constants.TutorialState.Tutorial_1_RegisterCat_1);
			isWaitWindow = true;
		} else if (state == Constants.TutorialState.Tutorial_5_NewCat_Harvest) {
			isWaitWindow = true;
		}

		// Counted for every collected cat; only an id not yet in the book is recorded and opens
		// NewWindow.
		ndUserData.AddAcquisitionCatCount(catId);
		if (!ndUserData.GetCatBookInfo().ContainsKey(catId)) {
			ndUserData.SetCatBookInfo(catId);
			newWindow.StartNewWindow(catId);
		}
	}

	private void Update()
	{
		if (!isPreparation) {
			return;
		}
		// Walking backwards keeps RemoveAt from skipping a cat. With dead cats at 1 and 3 of 5,
		// index 3 goes first, so index 1 still points at the same cat.
		for (int i = catsList.Count - 1; i >= 0; i--) {
			if (catsList[i].isDead) {
				Collect(i);
			}
		}

		switch (ndUserData.GetTutorialState()) {
		case Constants.TutorialState.Tutorial_1_RegisterCat_1:
		case Constants.TutorialState.Tutorial_5_NewCat_Harvest:
			// 獲得ウィンドウが閉じたら次へ
			if (isWaitWindow && !newWindow.gameObject.activeSelf) {
				isWaitWindow = false;
				ndUserData.SetTutorialState(ndUserData.GetTutorialState() == Constants.TutorialState.Tutorial_5_NewCat_Harvest
					? Constants.TutorialState.Tutorial_5_NewCat_Exit : Constants.TutorialState.Tutorial_1_RegisterCat_3);
				homeTutorialController.RunTutorial();
			}
			break;
		case Constants.TutorialState.Tutorial_2_Carton_Start:
			// 檻がいっぱいになった
			if (CheckCatMax()) {
				homeTutorialController.RunTutorial();
			}
			break;
		case Constants.TutorialState.Tutorial_5_NewCat_Maturity:
			// 新しい猫が精霊に育った
			if (!isMaturityShown && catInfoList.Exists(info => info.catStatus == CatInfo.CatStatus.Spirit)) {
				isMaturityShown = true;
				homeTutorialController.RunTutorial();
			}
			break;
		}

		// チュートリアル後(とフィーバー中)は猫が自然に出てくる
		if (isFever || ndUserData.GetTutorialState() == Constants.TutorialState.Tutorial_End) {
			appearTime -= Time.deltaTime;
			if (appearTime <= 0) {
				// The next wait uses the interval of the current mode. AddCats adds nothing when
				// the cage is full, but the timer still resets.
				appearTime = isFever ? FeverAppearInterval : AppearInterval;
				AddCats(1);
			}
		}
	}
}
