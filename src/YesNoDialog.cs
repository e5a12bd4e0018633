/*
 * Shows a two-button Yes/No dialog whose size follows its message. DialogAwake takes an Arguments
 * object, sets both button labels, the message and the callbacks, and then sizes the dialog
 * between fixed bounds. A button press reports its choice through the select callback before
 * calling Close, and Finish runs the finish callback before the base class finishes.
 */
using UnityEngine;
using UnityEngine.UI;	// UIを使う時に必要

/// <summary>
/// ダイアログ
/// </summary>
public class YesNoDialog : AnimationDialog
{
	/// <summary>
	/// デリゲート
	/// </summary>
	public delegate void FinishDelegate();
	
	/// <summary>
	/// YesNo列挙
	/// </summary>
	public enum SelectValue
	{
		Yes,	// はい
		No,	// いいえ
	}
	/// <summary>
	/// YesNo列挙受け取り用デリゲート
	/// </summary>
	public delegate void SelectDelegate(SelectValue value);

	/// <summary>
	/// Dialog画面表示に渡す引数
	/// </summary>
	public class Arguments : Dialog.Arguments
	{
		/// <summary>
		/// Either callback may be null; each one is checked before it is called.
		/// </summary>
		public Arguments(string message, string yesText, string noText, FinishDelegate finishCallback = null, SelectDelegate selectCallback = null)
		{
			Message = message;
			YesText = yesText;
			NoText = noText;
			FinishCallback = finishCallback;
			SelectCallback = selectCallback;
		}

		// NOTE：ボタンのテキストを指定しない場合、「Yes」、「No」と表示されます。
		public Arguments(string message, FinishDelegate finishCallback = null, SelectDelegate selectCallback = null)
		{
			Message = message;
			YesText = "Yes";
			NoText = "No";
			FinishCallback = finishCallback;
			SelectCallback = selectCallback;
		}

		public string Message
		{
			get;
			private set;
		}

		public string YesText
		{
			get;
			private set;
		}

		public string NoText
		{
			get;
			private set;
		}

		public SelectDelegate SelectCallback
		{
			get;
			private set;
		}

		public FinishDelegate FinishCallback
		{
			get;
			private set;
		}
	}

	//NOTE: ダイアログの最低サイズ
	private const float MinWidth = 300;		// 幅
	private const float MinHeight = 200;	// 高さ

	//NOTE:ダイアログの最大サイズ
	private const float MaxWidth = 700;		// 幅
	private const float MaxHeight = 500;	// 高さ
	
	/// <summary>
	/// YesNo選択イベント
	/// 呼び出し側を設定してください。
	/// </summary>
	private SelectDelegate selectCallback;
	
	/// <summary>
	/// CloseDialogの前
	/// </summary>
	private FinishDelegate finishCallback;
	
	/// <summary>
	/// ダイアログの「はい」ボタンが押された
	/// </summary>
	public void OnPressYesButton()
	{
		// ポップアップでYesという選択が選ばれたというメッセージを呼びます。
		if (selectCallback != null) {
			// The choice is reported before Close is called, so the select callback runs ahead of
			// anything Close triggers.
			selectCallback(YesNoDialog.SelectValue.Yes);
		}
		
		Close();
	}
	
	/// <summary>
	/// ダイアログの「いいえ」ボタンが押された
	/// </summary>
	public void OnPressNoButton()
	{
		// ポップアップでNoという選択が選ばれたというメッセージを呼びます
		if (selectCallback != null) {
			selectCallback(YesNoDialog.SelectValue.No);
		}
		
		Close();
	}
	
	/// <summary>
	/// ダイアログスタート処理
	/// </summary>
	/// <param name="inArgs">In arguments.</param>
	protected override void DialogAwake( Dialog.Arguments inArgs)
	{
		base.DialogAwake(inArgs);
		
		// A null or non-matching argument leaves both button labels unchanged, blanks the message
		// and stores no callbacks.
		Arguments args = inArgs as Arguments;
		
		// メッセージテキスト取得
		GameObject textObj = transform.Find("Text").gameObject;
		RectTransform textRectTransform = textObj.GetComponent<RectTransform>();
		Text text = textObj.GetComponent<Text>();

		// NOTE:Yesボタンのテキスト変更
		GameObject YesTextObj = transform.Find("YesButton/Text").gameObject;
		Text yesButtonText = YesTextObj.GetComponent<Text>();
		if (args != null) {
			yesButtonText.text = args.YesText;
		}

		// NOTE:Noボタンのテキスト変更
		GameObject NoTextObj = transform.Find("NoButton/Text").gameObject;
		Text noButtonText = NoTextObj.GetComponent<Text>();
		if (args != null) {
			noButtonText.text = args.NoText;
		}

		if (args == null) {
			text.text = string.Empty;
		} else {
			float textRectTransformHeight = Mathf.Abs (textRectTransform.sizeDelta.y);
			float textRectTransformWidth = Mathf.Abs (textRectTransform.sizeDelta.x);

			// ダイアログ最大サイズの読み込み
			RectTransform dialogRectTransform = gameObject.GetComponent<RectTransform>();
			Vector2 dialogSize = dialogRectTransform.sizeDelta;
			// The dialog is set to its maximum size first so that the text's preferred size is
			// read with the dialog at its largest.
			dialogSize.x = MaxWidth;
			dialogSize.y = MaxHeight;

			// ダイアログ最大サイズ適応
			dialogRectTransform.sizeDelta = dialogSize;

			// テキスト設定
			text.text = args.Message;

			// テキストサイズに対して最適なサイズをウィンドウに適応
			dialogSize = new Vector2 (Mathf.Min(text.preferredWidth + textRectTransformWidth, MaxWidth), Mathf.Min(text.preferredHeight + textRectTransformHeight, MaxHeight));
			// The size is the text's preferred size plus the absolute sizeDelta of the text rect,
			// clamped to 300 to 700 wide and 200 to 500 high. For example, a preferred width of
			// 800 plus 20 becomes 700, and a preferred height of 100 plus 20 becomes 200.
			dialogSize = new Vector2 (Mathf.Max(dialogSize.x, MinWidth), Mathf.Max(dialogSize.y, MinHeight));
			dialogRectTransform.sizeDelta = dialogSize;

			// NOTE：ボタンのイベント設定
			finishCallback = args.FinishCallback;
			selectCallback = args.SelectCallback;
		}
	}
	
	/// <summary>
	/// ダイアログ終了（閉じる）
	/// </summary>
	protected override void Finish()
	{
		// NOTE:ボタンのイベントを実行
		if (finishCallback != null) {
			// Takes no arguments and does not depend on the Yes/No choice; it runs before
			// base.Finish.
			finishCallback();
		}
		
		base.Finish();
	}
}
