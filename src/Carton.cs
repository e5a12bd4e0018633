/*
 * Drives the cat-box button and the magic gauge. Magic runs from 0 to 100, and each tap spends one
 * point to add a cat through ManyCatsController. One point comes back per 5 seconds of wall-clock
 * time, measured from a timestamp kept in NDUserData. Initialize must run first: it applies
 * recovery earned while away, then sets isPreparation so Update refreshes the movie button,
 * recovery, timer text and button state each frame. Every change to magic is written back to
 * NDUserData.
 */
using UnityEngine;
using UnityEngine.UI;

public class Carton : MonoBehaviour
{
	[SerializeField]
	private ManyCatsController manyCatsController;
	[SerializeField]
	private GameObject movieButton;
	[SerializeField]
	private RectTransform magicBar;
	[SerializeField]
	private Button cartonButton;
	[SerializeField]
	private Text magicMaxText;
	[SerializeField]
	private Text magicText;
	[SerializeField]
	private Text recoveryTimeText;
	[SerializeField]
	private GameObject swipeLogObj;

	private float currentRecoveryMagicTime;
	private NDUserData ndUserData;

	//---魔力-------------------------
	private const int MagicMax = 100;
	private const int MagicBarMax = 145;
	private const int RecoveryMagicTime = 5;    // ←5秒に一度個回復
	private int magic;

	/// <summary>
	/// Bar pixels per magic point, 145 / 100 = 1.45, so 40 magic gives a 58-wide bar.
	/// </summary>
	private float magicBarUpdateSize;

	/// <summary>
	/// Keeps Update idle until Initialize has cached NDUserData.
	/// </summary>
	private bool isPreparation = false;

	private const int ShowMovieMagic = 50;		// この魔力を下回ったら動画ボタンを表示する。
	private AdfurikunMoviePlayer moviePlayer;

	public void Initialize()
	{
		this.ndUserData = NDUserData.Instance;

		//ムービープレイヤー取得
		moviePlayer = AdfurikunMovieRewardUtility.instance as AdfurikunMoviePlayer;//参照取得

		//---魔力の初期化------------------
		this.magicMaxText.text = MagicMax.ToString();
		// The float cast avoids integer division, which would give 1.
		this.magicBarUpdateSize = MagicBarMax / (float)MagicMax;
		SetMagic();
		UpdateRecoveryTimeText ();
		this.currentRecoveryMagicTime = RecoveryMagicTime;

		isPreparation = true;
	}

	private void Update()
	{
		if (isPreparation) {
			this.MovieButtonState ();
			this.UpdateRecoveryMagic ();
			this.UpdateRecoveryTimeText ();
			this.CheckCartonInteractable ();
			// Runs after CheckCartonInteractable, so during the tutorial its interactable setting
			// overrides the normal one.
			if (ndUserData.GetTutorialState () != Constants.TutorialState.Tutorial_End) {
				ChackTutorialState ();
			}
		}
	}

	private void MovieButtonState()
	{
		if (moviePlayer != null) {
			// Shown only when magic is below 50 and the player has a movie Ready to play.
			this.movieButton.SetActive (moviePlayer.Ready && magic < ShowMovieMagic);
		} else {
			Debug.Log ("moviePlayer == null : ムービープレイヤーがありません");
			this.movieButton.SetActive (false);
		}

	}

	/// <summary>
	/// カートンをインタラクタブルにするかチェックする。
	/// </summary>
	private void CheckCartonInteractable()
	{
		// Empty magic disables the button first. Only with magic left is the cat cap checked,
		// which shows the swipe message and disables the button.
		if (this.magic <= 0) {
			this.cartonButton.interactable = false;
		} else if(this.manyCatsController.CheckCatMax() == true){
			this.swipeLogObj.SetActive (true);
			this.cartonButton.interactable = false;
		} else {
			this.swipeLogObj.SetActive (false);
			this.cartonButton.interactable = true;
		}
	}

	/// <summary>
	/// チュートリアル中 カートンの表示
	/// </summary>
	private void ChackTutorialState()
	{
		// During the tutorial the button is usable only in these two states and locked in every
		// other.
		if (ndUserData.GetTutorialState () == Constants.TutorialState.Tutorial_2_Carton_Start) {
			cartonButton.interactable = true;
		}else if (ndUserData.GetTutorialState () == Constants.TutorialState.Tutorial_5_NewCat_Maturity) {
			
			cartonButton.interactable = true;
		}else{
			cartonButton.interactable = false;
		}
	}

	private void UpdateRecoveryMagic()
	{
		if ( magic <= MagicMax ) {
			// 現在時刻と最後に魔力が自然回復で上がった時刻差
			System.TimeSpan span = System.DateTime.Now - ndUserData.GetLastMagicDateTime ();
			double totalSeconds = span.TotalSeconds;

			// tips : 切り下げしたいので、int型でキャスト
			int recoveryCount = (int)( totalSeconds / RecoveryMagicTime);
			if (recoveryCount > 0) {
				// 切り下げ回数文魔力を回復させる。
				AllowanceMagic (recoveryCount);

				// 時間スキップしたので、回復時間をリセット
				ndUserData.SetLastMagicDateTime( System.DateTime.Now );
			}
		} else {
			this.currentRecoveryMagicTime = RecoveryMagicTime;
		}
	}

	public void OnPressCartonButton()
	{
		// SEを鳴らす
		var sePlayer = SePlayer.Instance;
		sePlayer.Play ("Sounds/Se/box_tap/cat_like1a");

		// カートンの更新
		this.manyCatsController.AddCats (1);

		// 魔力の更新
		this.AllowanceMagic(-1);
		// Restarting the timestamp on each tap means the next natural point comes 5 seconds after
		// the last tap.
		ndUserData.SetLastMagicDateTime( System.DateTime.Now );
	}

	public void AllowanceMagic (int value)
	{
		// Positive values recover and negative values spend. The result is clamped to 0..100
		// before the bar, label and saved value are updated.
		this.magic += value;
		if (this.magic >= MagicMax) {
			this.magic = MagicMax;
		}
		if (this.magic <= 0) {
			this.magic = 0;
		}

		this.magicBar.sizeDelta = new Vector2 (this.magicBarUpdateSize * this.magic , this.magicBar.sizeDelta.y);
		this.magicText.text = this.magic.ToString();

		// マジックを更新
		ndUserData.SetMagic (this.magic);
    }

	private void UpdateRecoveryTimeText()
	{
		int recoverySecond = this.CalcRecoverySecond ();
		var format = new string[]{ "秒", "分", "時間" };
		int count = 0;

		// Divides by 60 while the value is at least 60 and a larger unit remains, so 250 seconds
		// shows as 4分 and 59 shows as 59秒; the remainder is dropped.
		for(; 60<=recoverySecond && count<format.Length-1; recoverySecond/=60, ++count );

		this.recoveryTimeText.text = string.Format ("{0}{1}", recoverySecond, format [count]);
	}

	private int CalcRecoverySecond()
	{
		int missingMagic = MagicMax - this.magic;
		// RecoveryMagicTime seconds per missing point; 40 missing gives 200 seconds.
		int recoverySecond = missingMagic * RecoveryMagicTime;
		return (0 < recoverySecond) ? recoverySecond : 0;
	}

	private void SetMagic()
	{
		System.TimeSpan span = System.DateTime.Now - ndUserData.GetLastMagicDateTime ();
		int sec = (int)span.TotalSeconds;
		// Offline recovery: last magic 30 with 123 seconds elapsed gives 24 points, so magic
		// becomes 54.
		int recoveredMagic = sec / RecoveryMagicTime;
		this.magic = recoveredMagic + ndUserData.GetLastMagic ();
		// 回復した分だけ時刻を進め、Update の自然回復で二重に数えない
		ndUserData.SetLastMagicDateTime( ndUserData.GetLastMagicDateTime ().AddSeconds( recoveredMagic * RecoveryMagicTime ) );

		// Above the cap, RecoveryMagic clamps to 100 and draws the full-width bar; both paths save
		// the value.
		if (this.magic > MagicMax) {
			this.RecoveryMagic ();
		} else {
			this.magicBar.sizeDelta = new Vector2 (this.magicBarUpdateSize * this.magic , this.magicBar.sizeDelta.y);
			this.magicText.text = this.magic.ToString ();
		}

		ndUserData.SetMagic( this.magic );
	}

	/// <summary>
	/// Fills magic to the maximum and saves it; DebugMenu also calls this.
	/// </summary>
	public void RecoveryMagic()
	{
		this.magic = MagicMax;
		this.magicBar.sizeDelta = new Vector2 (MagicBarMax , this.magicBar.sizeDelta.y);
		this.magicText.text = this.magic.ToString ();

		ndUserData.SetMagic( this.magic );
	}

	/// <summary>
	/// Drains magic to zero, empties the bar and saves the value.
	/// </summary>
	public void EmptyMagic()
	{
		this.magic = 0;
		this.magicBar.sizeDelta = new Vector2 (0 , this.magicBar.sizeDelta.y);
		this.magicText.text = this.magic.ToString ();

		ndUserData.SetMagic( this.magic );
	}
}
