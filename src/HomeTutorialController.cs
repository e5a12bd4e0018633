/*
 * Runs the home-screen tutorial as a state machine. The current step is kept in the shared
 * NDUserData tutorial state, not in this component. RunTutorial and CloseNewWindow act on entry
 * states: they usually move the state forward at once and show a message. The message box callback
 * then hides the touch overlay and sets the next state. Update polls the same state every frame,
 * handles steps that wait on scene conditions or need an arrow, and sometimes calls RunTutorial
 * right after changing the state. Guide arrows are taken from a pool by CreateArrow and returned
 * by DeleatAllArrow, with arrowArray holding the ones on screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

// ホーム画面のチュートリアル管理クラス
public class HomeTutorialController : MonoBehaviour {

	// プレハブ
	[SerializeField]
	private TutorialMessageBox messageBox;
	[SerializeField]
	private GameObject tutorialArrowPrefab;
	[SerializeField]
	private UnityEngine.UI.Image touchScreenImage;
	[SerializeField]
	private RectTransform arrowParentRectTransform;

	[SerializeField]
	private ManyCatsController manyCatsConstroller;

	[SerializeField]
	private RectTransform CartonButton;

	[SerializeField]
	private RectTransform reinforcementButton;

	[SerializeField]
	private RectTransform feverButterflyRectTransform;

	// 矢印のオブジェクトプール
	private GameObjectPool arrowGOPool;

	// 矢印インスタンス配列
	private TutorialArrow[] arrowArray;

	// ユーザデータ
	private NDUserData ndUserData;

	// チュートリアル状態
	private Constants.TutorialState state;

	// MessageBoxのデフォルト座標
	Vector3 messageBoxPos_Def = new Vector3(0, 0, 0);

	// 画面外座標 (Screen はコンストラクタで読めないので Awake で決める)
	Vector3 OutScreenPos;

	// 矢印の表示矩形
	RectTransform rt;




	void Awake()
	{
		// ユーザーデータ取得
		ndUserData = NDUserData.Instance;
		// Twice the screen size on each axis, so an arrow placed here starts outside the visible
		// area.
		OutScreenPos = new Vector3(Screen.width*2, Screen.height*2, 0);

		// GameObjectプール生成
		arrowGOPool = new GameObjectPool(tutorialArrowPrefab, 10);
	}

	// 現在チュートリアル中か判定する
	public bool IsTutorial()
	{
		// チュートリアル中でなければfalse
		if (ndUserData.GetTutorialState() == Constants.TutorialState.Tutorial_End) {
			// Only Tutorial_End counts as finished; every other state reports true.
			return false;
		}

		// チュートリアル中はtrue
		return true;
	}

	// チュートリアルを実行する
	public void RunTutorial()
	{
		// The state is read once and the cases never loop back into the switch, so each call
		// handles at most one step.
		Constants.TutorialState state = ndUserData.GetTutorialState();

		switch (state) {
		// チュートリアル開始
		case Constants.TutorialState.Opening_End:
			// The state is advanced before the cat is placed and the story is shown, so Update
			// starts watching the cat's CanvasGroup from the next frame, even while the message is
			// still open.
			ndUserData.SetTutorialState(Constants.TutorialState.Tutorial_1_RegisterCat_Start);

			// Both branches end with SetCat(1); when cats are already present, DeleteAllCat runs
			// first.
			if (manyCatsConstroller.catsList.Count == 0) {
				manyCatsConstroller.SetCat (1);
			} else {
				manyCatsConstroller.DeleteAllCat();
				manyCatsConstroller.SetCat (1);
			}
			// ストーリー開始
			StartCoroutine(WaitTouchScreenCoroutine());
			// The overlay coroutine and the message start together; the arrow for the cat is only
			// created in the callback, after the message is done.
			messageBox.SetMessage (
				"どこからともなく\n声が聞こえる・・・\n\n\n\n\n\nお前たち　このねことダンボールが見えるのか・・・\n\n\n\n\n\nこの森は　ねこたちの魂がさまよう不思議な森\n\nわしは何千年も前からこの森を見守ってきた　この森のヌシじゃ\n\n\n元々このダンボールは\n「現世」と「魔界」をつなぐ役割を果たしておるんじゃ \n\n\n\n\n魔界に迷い込んだ　かわいそうな\nねこたちを\n\nこのダンボールから呼び起こして\n天国へと救ってやるのがわしの役目じゃったんじゃが・・・\n\n最近はわしの力が弱まってきてな \nねこたちを救いきれず　困っておったんじゃ\n\n\n\n\n見たところ　お前たちは強い魔力を持っておるようじゃ \n\nどうかこの森のねこたちを　わしと一緒に救ってやってはくれぬだろうか？\n\nなあに　お前たちなら簡単じゃ\n\n想いを込めて　ねこをなでてあげるんじゃ",
				delegate() { 
					touchScreenImage.gameObject.SetActive(false);

					// 矢印を表示する
					GameObject objToBeCreatedCat = GameObject.Find("/Canvas").transform.Find("CatCage/Cat").gameObject;
					// The same scene path is read by Update to decide when this arrow is removed.
					rt = objToBeCreatedCat.GetComponent<RectTransform>();

					// 矢印を1つ確保
					arrowArray = CreateArrow(1);

					// 画面外に表示し、非表示にする
					arrowArray[0].transform.SetParent(arrowParentRectTransform, false);
					// The arrow is parked off-screen, then SetArrowToPoint is given the target, an
					// offset of (50,125) and Direction.Down, and the arrow is activated last.
					arrowArray[0].transform.localPosition = OutScreenPos;
					arrowArray[0].SetArrowToPoint(rt, new Vector2(50, 125), TutorialArrow.Direction.Down);
					arrowArray[0].gameObject.SetActive(true);

				}
			);
			break;

		// 矢印とね、タップ代金の説明を終了
		case Constants.TutorialState.Tutorial_1_RegisterCat_3:
			ndUserData.SetTutorialState(Constants.TutorialState.Tutorial_1_RegisterCat_4);
			// The state must already be Tutorial_1_RegisterCat_4, because CloseNewWindow reads it
			// back to pick the first-cat message.
			CloseNewWindow ();
			break;

		case Constants.TutorialState.Tutorial_2_Carton_Start:
			ndUserData.SetTutorialState(Constants.TutorialState.Tutorial_2_Carton_Swipe_1);

			// Removes the arrow that Update placed on CartonButton at Tutorial_1_RegisterCat_End;
			// passing the field by ref leaves it null.
			DeleatAllArrow(ref arrowArray);

			StartCoroutine(WaitTouchScreenCoroutine());
			messageBox.SetMessage (
				"ずいぶんたくさん呼び起こしたの\nさすがの魔力じゃ\n\nねこたちをまとめてなでて　一気に救ってやるんじゃ",
				delegate(){         
					touchScreenImage.gameObject.SetActive(false);
					// Update polls Swipe_2 until the cat list is empty.
					ndUserData.SetTutorialState(Constants.TutorialState.Tutorial_2_Carton_Swipe_2);
				}
			);
			break;

		case Constants.TutorialState.Tutorial_2_Carton_AutoAppear_1:
			manyCatsConstroller.DeleteAllCat();

			// 矢印を表示
			rt = CartonButton;

			// 矢印を1本生成
			arrowArray = CreateArrow(1);

			// 画面外に表示して見えないようにする
			arrowArray[0].transform.SetParent(arrowParentRectTransform, false);
			arrowArray[0].transform.localPosition = OutScreenPos;
			arrowArray[0].SetArrowToPoint(rt, new Vector2(150, 35), TutorialArrow.Direction.Left);
			arrowArray[0].gameObject.SetActive(true);

			StartCoroutine(WaitTouchScreenCoroutine());
			// Saves the box position before moving it 200 units down, so Tutorial_2_Carton_End can
			// put it back; if this case has not run on this instance, the restore uses the field's
			// initial (0,0,0).
			messageBoxPos_Def = messageBox.transform.localPosition;
			messageBox.transform.localPosition = messageBox.transform.localPosition + new Vector3(0, -200, 0);
			messageBox.SetMessage (
				"たくさんのNPがもらえたの\n\nダンボールを叩けば叩くほど　ねこたちは飛び出してくるんじゃが" +
				"\nダンボールの上にある　魔力を示すゲージが0になったら" +
				"\nしばらく叩けなくなるぞ\n魔力がなくなっても　大丈夫じゃ\nしばらく放置しておけば　魔力は自然に回復するぞ"+
				"\n\n"+
				"ちなみにねこたちは　放っておいても飛び出してくるぞ",
				delegate(){         
					touchScreenImage.gameObject.SetActive(false);
					// Update picks up AutoAppear_2, removes this arrow and calls RunTutorial again
					// for Carton_End.
					ndUserData.SetTutorialState(Constants.TutorialState.Tutorial_2_Carton_AutoAppear_2);
				}
			);
			break;

		case Constants.TutorialState.Tutorial_2_Carton_End:
			// Advanced at once, so a second call while the message is open falls to default; the
			// callback moves on to LeadtoReinfCat_End, where Update points an arrow at
			// reinforcementButton.
			ndUserData.SetTutorialState(Constants.TutorialState.Tutorial_3_LeadtoReinfCat_Start);

			StartCoroutine(WaitTouchScreenCoroutine());
			messageBox.transform.localPosition = messageBoxPos_Def;
			messageBox.SetMessage (
				"今度は溜まったNPで　ねこの魂に魔法をかけてみるんじゃ",
				delegate(){         
					touchScreenImage.gameObject.SetActive(false);
					ndUserData.SetTutorialState(Constants.TutorialState.Tutorial_3_LeadtoReinfCat_End);
				}
			);
			break;

		// 新しいねこは成長していない状態なので猫カードに対して操作ができない
		case Constants.TutorialState.Tutorial_5_NewCat_Start:
			// Clears the cats, points an arrow up at CartonButton with offset (-50,-125) and moves
			// to Maturity without a message; the Maturity case removes this arrow on the next
			// RunTutorial call.
			manyCatsConstroller.DeleteAllCat();

			// 矢印を表示(カウントが増えたら現在の現在位置と増えたNPを矢印で示す、タップすると説明が終わって矢印が消える)
			rt = CartonButton;

			// 矢印を1本生成
			arrowArray = CreateArrow(1);

			// 画面外に表示して見えないようにする
			arrowArray[0].transform.SetParent(arrowParentRectTransform, false);
			arrowArray[0].transform.localPosition = OutScreenPos;
			arrowArray[0].SetArrowToPoint(rt, new Vector2(-50, -125), TutorialArrow.Direction.Up);
			arrowArray[0].gameObject.SetActive(true);

			ndUserData.SetTutorialState(Constants.TutorialState.Tutorial_5_NewCat_Maturity);
			break;

		case Constants.TutorialState.Tutorial_5_NewCat_Maturity:
			DeleatAllArrow(ref arrowArray);

			StartCoroutine(WaitTouchScreenCoroutine());
			messageBox.SetMessage (
				"おや・・・\n新しいねこが現れたようじゃ\n\n\n\n\n\n新しいねこも同じように\nなでて救ってあげるんじゃ",
				delegate(){         
					touchScreenImage.gameObject.SetActive(false);
					// Neither RunTutorial nor Update has a case for Tutorial_5_NewCat_Harvest, so
					// this class does nothing more until the state changes again.
					ndUserData.SetTutorialState(Constants.TutorialState.Tutorial_5_NewCat_Harvest);
				}
			);
			break;

		case Constants.TutorialState.Tutorial_5_NewCat_Exit:
			// Same order as Tutorial_1_RegisterCat_3: Tutorial_5_NewCat_Message is set first so
			// that CloseNewWindow matches it.
			ndUserData.SetTutorialState(Constants.TutorialState.Tutorial_5_NewCat_Message);
			CloseNewWindow ();
			break;

		case Constants.TutorialState.Tutorial_6_LeadtoReinfForest_Start:
			// The state is not changed before this message, so it stays at LeadtoReinfForest_Start
			// until the callback; Update has no case for that state, so nothing reruns in the
			// meantime.
			StartCoroutine(WaitTouchScreenCoroutine());
			messageBox.SetMessage (
				"次は　森にも魔法をかけてみるんじゃ\n\n森に魔法をかけると　森の姿を変えられるぞ",
				delegate(){         
					touchScreenImage.gameObject.SetActive(false);
					ndUserData.SetTutorialState(Constants.TutorialState.Tutorial_6_LeadtoReinfForest_End);
				}
			);
			break;
		case Constants.TutorialState.Tutorial_8_Fever_Start:
			StartCoroutine(WaitTouchScreenCoroutine());
			messageBox.SetMessage (
				"見事じゃ\n魔法の力で　雪が積もる冬景色に\n変化したの\n\n森の姿によって　現れるねこの種類が違うんじゃ",
				delegate(){         
					touchScreenImage.gameObject.SetActive(false);
					ndUserData.SetTutorialState(Constants.TutorialState.Tutorial_8_Fever_1);
				}
			);
			break;

		case Constants.TutorialState.Tutorial_8_Fever_2:
			StartCoroutine(WaitTouchScreenCoroutine());
			messageBox.SetMessage (
				"こいつは驚いた・・・！\nごく稀に現れるという　強大な魔力を秘めた　伝説の蝶じゃ\n\nタップして力を借りるんじゃ！",
				delegate(){         
					touchScreenImage.gameObject.SetActive(false);
					// The arrow on the butterfly is created only after the message closes, then
					// the state moves to Fever_3; the Fever_4 case removes it.
					rt = feverButterflyRectTransform;

					// 矢印を1本生成
					arrowArray = CreateArrow(1);

					// 画面外に表示して見えないようにする
					arrowArray[0].transform.SetParent(arrowParentRectTransform, false);
					arrowArray[0].transform.localPosition = OutScreenPos;
					arrowArray[0].SetArrowToPoint(rt, new Vector2(-50, -125), TutorialArrow.Direction.Up);
					arrowArray[0].gameObject.SetActive(true);
					ndUserData.SetTutorialState(Constants.TutorialState.Tutorial_8_Fever_3);
				}
			);
			break;

		case Constants.TutorialState.Tutorial_8_Fever_4:
			// Only removes the butterfly arrow; the state is left at Fever_4.
			DeleatAllArrow(ref arrowArray);
			break;

		case Constants.TutorialState.Tutorial_8_Fever_5:
			StartCoroutine(WaitTouchScreenCoroutine());
			messageBox.SetMessage (
				"蝶のすさまじい力によって\n『魔力超暴走』が始まったぞ\n\nどんどん飛び出すねこたちを　一気に救ってやるんじゃ",
				delegate(){         
					touchScreenImage.gameObject.SetActive(false);
					ndUserData.SetTutorialState(Constants.TutorialState.Tutorial_8_Fever_6);
				}
			);
			break;

		case Constants.TutorialState.Tutorial_8_Fever_End:
			// Set before the final message; the callback writes Tutorial_End, after which
			// IsTutorial returns false and both switches fall to default.
			ndUserData.SetTutorialState(Constants.TutorialState.Tutorial_Summary_0);

			StartCoroutine(WaitTouchScreenCoroutine());
			messageBox.SetMessage (
				"いやはや　ものすごい魔力じゃったな・・・\n伝説の蝶に出会えるなんて　お前たちは幸運じゃ\n\n\n\nこれで、\nこの森の説明はおしまいじゃ\n\n\n\n\n\n★遊び方おさらい\n\n①ダンボールをタップしてねこを呼び起こす\n②出てきたねこをなでて救う\n③貯めたNPで森やねこに魔法をかける"+
				"\n一度救ったねこは　図鑑にも登録されるぞ\n\n現れるねこの数は　40種類以上"+
				"\n全てのねこを救って　図鑑をコンプリートするんじゃ\n\n頼んだぞ・・・",
				delegate(){         
					touchScreenImage.gameObject.SetActive(false);
					ndUserData.SetTutorialState(Constants.TutorialState.Tutorial_End);
				}
			);
			break;

		// 終了
		default:
			break;
		}
	}

	// タッチスクリーンのボタンをアクティブする処理
	private IEnumerator WaitTouchScreenCoroutine()
	{
		// WaitForSeconds uses scaled time, so the overlay appears one second of game time after
		// the message starts; the message callbacks hide the same object again.
		yield return new WaitForSeconds(1);
		if( touchScreenImage.gameObject.activeSelf == false ){ 
			touchScreenImage.gameObject.SetActive(true);
		}
	}

	// 矢印を生成
	// count:生成する矢印数
	private TutorialArrow[] CreateArrow(int count)
	{
		// This local array hides the field; callers store the result in arrowArray themselves.
		TutorialArrow[] arrowArray = new TutorialArrow[count]; 
		// Each pooled object must carry a TutorialArrow component; no parent or position is set
		// here, so callers do that.
		for (int i = 0; i < count; i++) {
			// 矢印を生成(非アクティブ)
			arrowArray[i] = arrowGOPool.NewObject().GetComponent<TutorialArrow>();
		}

		return arrowArray;
	}

	// 矢印を削除する
	private void DeleatAllArrow(ref TutorialArrow[] arrowArray)
	{
		// 矢印を削除
		if (arrowArray != null) {
			for( int i = 0; i < arrowArray.Length; i++ ){
				// Returns each arrow's GameObject to the pool; a null array is skipped, so Update
				// can call this every frame at RegisterCat_Start without harm.
				arrowGOPool.DeleteObject(arrowArray[i].gameObject);
			}
			// Because the field is passed by ref, this clears arrowArray itself, which makes the
			// next call a no-op.
			arrowArray = null;
		}
	}

	// 矢印を生成
	// count:生成する矢印数
	private TutorialArrow[] ReproduceArrow(int count)
	{
		// Always takes 20 arrows from the pool, whatever count is; only the first count are
		// parented, reset and activated.
		TutorialArrow[] arrowArray = CreateArrow(20);
		// SetParent without false keeps the world transform, so local scale and position are reset
		// after parenting.
		for (int i = 0; i < count; i++) {
			// 親設定
			arrowArray[i].transform.SetParent(arrowParentRectTransform);
			// スケールと位置を初期化する
			arrowArray[i].transform.localScale = Vector3.one;
			arrowArray[i].transform.localPosition = Vector3.zero;
			arrowArray[i].gameObject.SetActive(true);
		}

		return arrowArray;
	}

	private void SetArrowManyCats(ref TutorialArrow[] arrowArray)
	{

	}

	// 新規ねこ獲得ウィンドウの場合には終了する
	public void CloseNewWindow()
	{
		// Read fresh, so callers must set the state before calling; RunTutorial does this for
		// RegisterCat_4 and NewCat_Message.
		Constants.TutorialState state = ndUserData.GetTutorialState();

		switch (state) {
		// ねこを初めて叩いて新規獲得したねこの獲得ウィンドウが閉じた
		case Constants.TutorialState.Tutorial_1_RegisterCat_4:
			StartCoroutine(WaitTouchScreenCoroutine());

			messageBox.SetMessage (
				"見事じゃ\nねこは笑顔で天に召され\nお礼にNP(ねこポイント)を残していったぞ\n\nもらったNPはお前たちに　より強い魔力を授けるんじゃ\nねこたちをもっと呼び起して\n魔界から救ってあげるんじゃ\n\nダンボールを叩くと　ねこの魂が飛び出てくるぞ",
				delegate(){         
					touchScreenImage.gameObject.SetActive(false);
					// Update handles RegisterCat_End: it places an arrow on CartonButton and moves
					// to Tutorial_2_Carton_Start.
					ndUserData.SetTutorialState(Constants.TutorialState.Tutorial_1_RegisterCat_End);
				}
			);
			break;

		// 新規ねこ獲得ウィンドウが閉じた
		case Constants.TutorialState.Tutorial_5_NewCat_Message:
			StartCoroutine(WaitTouchScreenCoroutine());

			messageBox.SetMessage (
				"森には　いろんな種類や大きさのねこが現れるんじゃ\n\n特定の時間にしか現れない　珍しいねこもおるぞ",
				delegate(){         
					touchScreenImage.gameObject.SetActive(false);
					// Update handles NewCat_End: it waits until the cat list holds at most one
					// cat, then moves on to LeadtoReinfForest_Start.
					ndUserData.SetTutorialState(Constants.TutorialState.Tutorial_5_NewCat_End);
				}
			);
			break;
		default:
			//何もする必要が無い
			break;
		}
	}

	void Update()
	{
		// Polled every frame; each case that sets up an arrow changes the state in the same frame,
		// so the arrow is created only once.
		Constants.TutorialState state = ndUserData.GetTutorialState();

		switch (state) {
		case Constants.TutorialState.Tutorial_1_RegisterCat_Start:
			// Find runs every frame in this state. Once the cat's CanvasGroup stops blocking
			// raycasts the arrow is removed, and later frames see a null array.
			GameObject objToBeCreatedCat = GameObject.Find("/Canvas").transform.Find("CatCage/Cat").gameObject;
			bool canRaycast = objToBeCreatedCat.GetComponent<CanvasGroup> ().blocksRaycasts;
			// 猫がタッチを受け付けなくなったら矢印を消す
			if (canRaycast == false) {
				DeleatAllArrow (ref arrowArray);
			}
			break;
		case Constants.TutorialState.Tutorial_1_RegisterCat_End:
			rt = CartonButton;

			// 矢印を1本生成
			arrowArray = CreateArrow(1);

			// ボタン下に表示
			arrowArray[0].transform.SetParent(arrowParentRectTransform, false);
			arrowArray[0].transform.localPosition = OutScreenPos;
			arrowArray[0].SetArrowToPoint(rt, new Vector2(-50, -125), TutorialArrow.Direction.Up);
			arrowArray[0].gameObject.SetActive(true);

			ndUserData.SetTutorialState(Constants.TutorialState.Tutorial_2_Carton_Start);
			break;
		case Constants.TutorialState.Tutorial_2_Carton_Swipe_2:
			// ゲージがなくなってねこがいなくなっているか確認
			if (manyCatsConstroller.catsList.Count == 0) {
				ndUserData.SetTutorialState (Constants.TutorialState.Tutorial_2_Carton_AutoAppear_1);
			}

			// While cats remain, the state stays Swipe_2 and RunTutorial hits default. Once the
			// list is empty it runs the AutoAppear_1 case once, because that case only changes the
			// state in its callback.
			RunTutorial();
			break;
		case Constants.TutorialState.Tutorial_2_Carton_AutoAppear_2:
			DeleatAllArrow (ref arrowArray);
			// Set before RunTutorial, so the Carton_End case runs in this same frame.
			ndUserData.SetTutorialState(Constants.TutorialState.Tutorial_2_Carton_End);
			RunTutorial();
			break;
		case Constants.TutorialState.Tutorial_3_LeadtoReinfCat_End:
			// 矢印を表示
			rt = reinforcementButton;

			// 矢印を1本生成
			arrowArray = CreateArrow(1);

			// ボタン下に表示
			arrowArray[0].transform.SetParent(arrowParentRectTransform, false);
			arrowArray[0].transform.localPosition = OutScreenPos;
			// Here the arrow is activated before SetArrowToPoint, the reverse of the other cases.
			arrowArray[0].gameObject.SetActive(true);
			arrowArray[0].SetArrowToPoint(rt, new Vector2(50, 125), TutorialArrow.Direction.Down);

			ndUserData.SetTutorialState(Constants.TutorialState.Tutorial_4_ReinfCat_Start);
			break;
		case Constants.TutorialState.Tutorial_5_NewCat_End:
			// With two cats left, the state stays NewCat_End and RunTutorial does nothing. At one
			// or zero cats it becomes LeadtoReinfForest_Start, and RunTutorial shows that message.
			if (manyCatsConstroller.catsList.Count <= 1) {
				ndUserData.SetTutorialState (Constants.TutorialState.Tutorial_6_LeadtoReinfForest_Start);
			}
			RunTutorial();
			break;
		case Constants.TutorialState.Tutorial_6_LeadtoReinfForest_End:
			rt = reinforcementButton;

			// 矢印を1本生成
			arrowArray = CreateArrow(1);

			// ボタン下に表示
			arrowArray[0].transform.SetParent(arrowParentRectTransform, false);
			arrowArray[0].transform.localPosition = OutScreenPos;
			arrowArray[0].SetArrowToPoint(rt, new Vector2(50, 125), TutorialArrow.Direction.Down);
			arrowArray[0].gameObject.SetActive(true);

			ndUserData.SetTutorialState(Constants.TutorialState.Tutorial_7_ReinfForest_Start);
			break;
			default:
			break;
		}
	}
}
