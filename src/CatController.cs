/*
 * Runs one on-screen cat as a UI image through its life cycle: it appears from a carton as a Fire,
 * waits as a Soul, turns into a walking Spirit, vanishes when tapped or swiped over, and is
 * collected for money. Initialize must run first. It reads the master record and sprites from
 * CatsData, places the object at a random spot in the parent area and sets the starting state.
 * Update then dispatches on catInfo.catStatus each frame, and callbacks handed to the animation
 * components move that status forward. SpriteAnimation shares the animSpanTime timer and the
 * changeSprite delegate across all states, so replacing the delegate changes which sprite pair
 * alternates. isDead becomes true once collection completes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CatController : MonoBehaviour  , IPointerDownHandler , IPointerEnterHandler  {
	private const string OBJECT_NAME = "Cat";

	readonly public static Vector2 SoulSize = new Vector2(86.0f, 162.0f);
	/// <summary>
	/// Indexed by the master record's Size, so Size must be 0, 1 or 2; for example Size 1 gives a
	/// 200 by 200 cat.
	/// </summary>
	readonly private static Vector2[] CatSize = new Vector2[]{ new Vector2(90.0f,116.0f) , new Vector2(200.0f , 200.0f) , new Vector2(275.0f , 385.0f)};
	/// <summary>
	/// Per-frame step in local units passed to MoveTowards and chosen by speedType; Initialize sets
	/// speedType to 0, which gives 0.5 per frame whatever the frame time.
	/// </summary>
	readonly private static float[] MoveSpeed = new float[] {0.5f , 1.0f , 1.5f};

	private CatInfo catInfo;
	private int speedType = 0;
	public bool isDead = false;
	private CatsData catData;
	private Image image;
	private Vector2 cageSize;
	private Vector2 targetPos;
	private float transformTime;
	private EnterNirvanaAnimation enterNirvanaAnim;
	private CollectAnimation collectAnim;
	private AppearanceAnimation appearanceAnim;
	private SoulAnimation soulAnim;
	private CanvasGroup catCanvasGroup;
	private delegate void ChangeSprite();
	private Sprite[] catSprites;
	private float animSpanTime;
	private RectTransform rectTransform;
	/// <summary>
	/// Post-decremented on every qualifying touch; because it starts at 0, the first touch outside
	/// the blocked tutorial steps already ends the cat.
	/// </summary>
	private int swipeCount;
	private PatienceAnimation patienceMoveAnim;
	private const int AnimCount = 2;
	private const float AnimSpanTime = 0.2f;
	private CatMasterRecord catRecord;
	private bool isFever = false;
	/// <summary>
	/// Holds ChangeSoulSprite, ChangeCatSprite or ChangeSoulSpriteEnterNirvana; SpriteAnimation
	/// calls it every AnimSpanTime seconds.
	/// </summary>
	private ChangeSprite changeSprite;

	//サイズを取得
	private int sizeValue;

	//音再生
	private SePlayer sePlayer;

	private NDUserData ndUserData;

	//IDの取得
	public int GetCatId()
	{
		return catInfo.catId;
	}

	//初期化
	public void Initialize(GameObject parent  , Transform carton , CatInfo catinfo , bool feverState){
		sePlayer = SePlayer.Instance;
		isFever = feverState;
		catInfo = catinfo;
		//
		MasterDB masterdb = MasterDB.Instance;
		MasterTable<CatMasterRecord> catTable = masterdb.CatTable;
		catRecord = catTable.FindByPrimaryKey(catInfo.catId);
		sizeValue = catRecord.Size;

		ndUserData = NDUserData.Instance;

		//アニメーションの初期化
		enterNirvanaAnim = GetComponent<EnterNirvanaAnimation>();
		appearanceAnim = GetComponent<AppearanceAnimation>();
		soulAnim = GetComponent<SoulAnimation>();
		collectAnim = GetComponent<CollectAnimation>();
		// Components found once are kept, so Initialize can run again on a reused object.
		if (catCanvasGroup == null) {
			catCanvasGroup = GetComponent<CanvasGroup>();
		}
		if (patienceMoveAnim == null) {
			patienceMoveAnim = GetComponent<PatienceAnimation>();
		}
		catSprites = new Sprite[AnimCount];
		changeSprite = ChangeSoulSprite;
		animSpanTime = AnimSpanTime;
		isDead = false;
		// Seconds the soul waits before transforming; fever sets it to 0 so the soul starts
		// growing on its first Soul update.
		transformTime = 5.0f;
		if (isFever) {
			transformTime = 0.0f;
		}
		speedType = 0;
		swipeCount = 0; 
		//データセットの用意
		if(catData == null)
		{
			catData = CatsData.Instance;
		}

		//画像をcontrollerにアタッチする
		if (image == null) {
			image = gameObject.GetComponent<Image>();
		}

		if (rectTransform == null) {
			rectTransform = gameObject.GetComponent<RectTransform> ();
		}

		//魂の画像を初期化
		image.sprite = catData.GetSoulSprite (0);
		//魂のサイズを初期化
		rectTransform.sizeDelta = SoulSize;
		//猫の移動に使うスプライトの初期化
		for (int i = 0; i < AnimCount; i++) {
			// animId is i+1, so the two walking frames are requested as 1 and 2, which CatsData
			// appends to the cat name.
			catSprites[i] = catData.GetCatAnimSprite (catInfo.catId , i+1);
		}
		//オブジェクトの名前を決める
		gameObject.name = OBJECT_NAME;
		//親を設定して画面内に描画される
		this.transform.SetParent(parent.transform);
		//拡大率を均等に描画させる
		this.transform.localScale = Vector3.one;
		//位置を初期化
		this.transform.localPosition = Vector3.zero;

		//猫の移動するエリアを決める
		RectTransform rectTrans = parent.GetComponent<RectTransform>();
		// Targets range over half this size on either side of the parent's local origin.
		cageSize = new Vector2(rectTrans.rect.width , rectTrans.rect.height);
		//とりあえず最初の目的地を決めておく
		SetTartgetPos();

		//座標の初期化
		this.transform.localPosition = targetPos;

		//アニメーション中のスプライトを送る
		if (catInfo.catStatus == CatInfo.CatStatus.Spirit) {
			// A restored walking cat skips the soul stage and starts on its first frame at full
			// size.
			changeSprite = ChangeCatSprite;
			image.sprite = catSprites[0];
			rectTransform.sizeDelta=CatSize[sizeValue];
		}

		// A cat saved while vanishing or being collected restarts from Exit, so the vanish plays
		// again and its callback starts collection.
		if (catInfo.catStatus == CatInfo.CatStatus.Exit || catInfo.catStatus == CatInfo.CatStatus.None) {
			catInfo.catStatus = CatInfo.CatStatus.Exit;
			changeSprite = ChangeSoulSpriteEnterNirvana;
			image.sprite = catSprites[0];
			rectTransform.sizeDelta=CatSize[sizeValue];
		}

		//登場演出
		if (catInfo.catStatus == CatInfo.CatStatus.Fire) {
			// Starts from the carton's position relative to the parent, then moves up 10 units,
			// since subtracting -10 adds to y.
			this.transform.localPosition = carton.localPosition - parent.transform.localPosition;
			this.transform.localPosition -= new Vector3(0.0f , -10.0f , 0.0f);
			// Uses the target's x with y set to 700.
			Vector2 start = new Vector2(targetPos.x , 700);
			appearanceAnim.PlayMove (targetPos , start , delegate() {
				this.transform.eulerAngles = new Vector3(0.0f,0.0f,0.0f);
				// Touches are switched on here, at the end of the appearance, rather than before
				// it.
				catCanvasGroup.blocksRaycasts = true;
				catInfo.catStatus = CatInfo.CatStatus.Soul;
				// Picks a fresh wander target as the soul stage begins.
				SetTartgetPos();
				soulAnim.Initialize();
			});
		} else {
			catCanvasGroup.blocksRaycasts = true;
			// 復元された魂も待ちアニメーションの準備をする
			if (catInfo.catStatus == CatInfo.CatStatus.Soul) {
				soulAnim.Initialize();
			}
		}
	}

	//目的地更新
	private void SetTartgetPos(){
		targetPos = RandomRectPos(cageSize);
	}

	//範囲内のランダムな位置
	private Vector2 RandomRectPos(Vector2 size) {
		Vector2 halfSize = size * 0.5f;

		// Example: an 800 by 600 cage gives x in -400..400 and y in -300..300.
		return new Vector2(Random.Range(-halfSize.x, halfSize.x), Random.Range(-halfSize.y, halfSize.y));
	}

	//=====CatController更新=====//
	private void Update () {
		switch(catInfo.catStatus) {
		case CatInfo.CatStatus.Fire:
			Fire();break;
		case CatInfo.CatStatus.Soul:
			Soul();break;
		case CatInfo.CatStatus.Spirit:
			Spirit();break;
		case CatInfo.CatStatus.Exit:
			Exit();break;
		case CatInfo.CatStatus.None:
			None();break;
		default:
			break;
		}
	}

	//=====火トトロの更新=====//
	private void Fire() {
		SpriteAnimation();
	}

	//=====魂トトロの更新=====//
	private void Soul() {
		SpriteAnimation();
		// transformTime の間は待ちアニメーション、その後に変身
		if (transformTime > 0f) {
			// Counts down by frame time; at 60 fps the default 5 seconds last about 300 frames.
			transformTime -= Time.deltaTime;
			soulAnim.WaitAnimation();
		} else {
			// Runs every frame once the wait is over, until the transform callback switches status
			// to Spirit.
			GrowthUpdate();
		}
	}

	//=====精霊トトロの更新=====//
	private void Spirit() {
		// On arrival a new random target is picked, so the cat keeps wandering.
		if (RandomMove (MoveSpeed [speedType])) {
			SetTartgetPos ();
		}
		SpriteAnimation ();
	}

	private void Exit() {
		// Blocks further touches while vanishing.
		catCanvasGroup.blocksRaycasts = false;
		// Called every frame while status stays Exit; its callback moves to None and prepares the
		// collect animation.
		enterNirvanaAnim.EnterNirvanaAnim(delegate() {
			catInfo.catStatus = CatInfo.CatStatus.None;
			collectAnim.Initialize ();
		});
		SpriteAnimation ();
	}

	private void None() {
		collectAnim.CollectAnim (delegate() {
			// Revenue is indexed by the cat's level minus one, so level 1 reads RevenueArray[0]
			// and the level must be at least 1.
			ndUserData.AddMoney (catRecord.RevenueArray [ndUserData.GetCatLevel (catInfo.catId)-1]);
			// Marks the cat finished only after the money is added.
			isDead = true;
			isFever = false;
		});
		SpriteAnimation ();
	}

	private void GrowthUpdate() {
		soulAnim.TransformAnim (delegate {
			image.sprite = catSprites[0];
			// Scale 0 hides the cat while its sprite and size change; the second callback restores
			// scale 1 and hands control to Spirit.
			transform.localScale = new Vector3(0f,0f,0f);
			changeSprite = ChangeCatSprite;
			rectTransform.sizeDelta = CatSize[sizeValue];
			animSpanTime=AnimSpanTime;
		}
		, delegate {
			catInfo.catStatus = CatInfo.CatStatus.Spirit;
			transform.localScale = new Vector3(1f,1f,1f);
		}
		);
	}

	//ランダム移動
	private bool RandomMove (float speed) {
		Vector3 target = new Vector3 (targetPos.x, targetPos.y, 0);

		// MoveTowards returns the target exactly once it is within one step, so the equality check
		// below becomes true on arrival.
		transform.localPosition = Vector3.MoveTowards(transform.localPosition, target, speed);

		if(transform.localPosition == target) {
			return true;
		}

		return false;
	}

	//タップしたら消える
	public void OnPointerDown(PointerEventData eventData)
	{
		//指が1本の場合は、処理を行う
		if (InputUtility.IsOneFinger())
		{
			//スワイプ動作
			if (catInfo.catStatus == CatInfo.CatStatus.Spirit)
			{
				// During these two tutorial steps touches do not end the cat.
				switch (ndUserData.GetTutorialState ()) {
				case Constants.TutorialState.Tutorial_2_Carton_Start:
				case Constants.TutorialState.Tutorial_5_NewCat_Maturity:
					break;
				default:
					// The decrement happens even in fever, because the left operand is evaluated
					// first.
					if (swipeCount-- == 0 || isFever) {
						Vector3 scale = transform.localScale;
						// Clears any mirroring before vanishing, since SpriteAnimation only sets
						// facing while in Spirit.
						if (scale.x < 0) {
							scale.x *= -1;
							transform.localScale = scale;
						}
						catInfo.catStatus = CatInfo.CatStatus.Exit;
						// The next Update sees Exit and starts the vanish animation.
						changeSprite = ChangeSoulSpriteEnterNirvana;
						sePlayer.Play ("Sounds/Se/swipe/Motion-Pop19-1");
					}
					break;
				}
			}
		}
	}

	//なぞったら消える
	public void OnPointerEnter(PointerEventData eventData)
	{
		//指が1本の場合は、処理を行う
		if (InputUtility.IsOneFinger())
		{
			//スワイプ能力があるかそれかタップしたかを確認
			if (catInfo.catStatus == CatInfo.CatStatus.Spirit)
			{
				switch (ndUserData.GetTutorialState ()) {
				case Constants.TutorialState.Tutorial_2_Carton_Start:
				case Constants.TutorialState.Tutorial_5_NewCat_Maturity:
					break;
				default:
					// Same rule as OnPointerDown, so dragging a finger over a walking cat ends it
					// just like a tap, with a different sound.
					if (swipeCount-- == 0 || isFever) {
						Vector3 scale = transform.localScale;
						if (scale.x < 0) {
							scale.x *= -1;
							transform.localScale = scale;
						}
						catInfo.catStatus = CatInfo.CatStatus.Exit;
						changeSprite = ChangeSoulSpriteEnterNirvana;
						sePlayer.Play ("Sounds/Se/swipe/Motion-Pop09-1");
					}
					break;
				}
			}
		}
	}

	//フィーヴァー変更
	public void SetFever(bool feverState) {
		// Only affects later touches; transformTime was already fixed in Initialize.
		isFever = feverState;
	}

	//アニメーション再生
	private void SpriteAnimation() {
		animSpanTime -= Time.deltaTime;
		// Example: at 60 fps each frame removes about 0.0167, so sprites swap roughly every 12
		// updates.
		if (animSpanTime <= 0) {
			animSpanTime = AnimSpanTime;
			//猫依存
			changeSprite();
		}

		//向き演算
		if (catInfo.catStatus == CatInfo.CatStatus.Spirit) {
			// scale.x is kept positive while the target is level with or left of the cat, and
			// negative while the target lies to its right.
			if (transform.localPosition.x >= targetPos.x) {
				Vector3 scale = transform.localScale;
				if (scale.x < 0) {
					scale.x *= -1;
				}
				transform.localScale = scale;
			} else {
				Vector3 scale = transform.localScale;
				if (scale.x > 0) {
					scale.x *= -1;
				}
				transform.localScale = scale;
			}
		}
	}

	//==================================
	//コールバック
	//==================================

	//cat用
	private void ChangeCatSprite() {
		// Any sprite other than frame 0, such as a leftover soul sprite, switches to frame 0
		// first.
		if(image.sprite == catSprites[0]) {
			image.sprite = catSprites[1];
		} else {
			image.sprite = catSprites[0];
		}
	}

	//soul用
	private void ChangeSoulSprite() {
		// Alternates soul frames 0 and 1, looking both up again on each call.
		if(image.sprite == catData.GetSoulSprite(0)) {
			image.sprite = catData.GetSoulSprite(1);
		} else {
			image.sprite = catData.GetSoulSprite(0);
		}
	}

	//成仏soul用
	private void ChangeSoulSpriteEnterNirvana() {
		// Vanishing alternates soul frames 2 and 3.
		if(image.sprite == catData.GetSoulSprite(2)) {
			image.sprite = catData.GetSoulSprite(3);
		} else {
			image.sprite = catData.GetSoulSprite(2);
		}
	}
	//--------------------------------------
}
