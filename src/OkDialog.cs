/*
 * Shows a one-button message dialog whose size follows its text. DialogAwake reads an Arguments
 * object, sets the button label and the message, and then sizes the dialog between fixed minimum
 * and maximum bounds. Finish runs the stored callback before the base class finishes.
 */
using UnityEngine;
using UnityEngine.UI;	// UIを使う時に必要

/// <summary>
/// ダイアログ
/// </summary>
public class OkDialog : AnimationDialog
{
	/// <summary>
	/// はいボタンイベントデリゲート
	/// </summary>
	public delegate void FinishDelegate();
	
	/// <summary>
	/// Dialog画面表示に渡す引数
	/// </summary>
	public class Arguments : Dialog.Arguments
	{
		public Arguments(string message, string okText, FinishDelegate finishCallback = null)
		{
			Message = message;
			OkText = okText;
			FinishCallback = finishCallback;
		}

		// NOTE：はいボタンのテキストを指定しない場合、「OK」と表示されます。
		public Arguments(string message, FinishDelegate finishCallback = null)
		{
			Message = message;
			OkText = "OK";
			FinishCallback = finishCallback;
		}

		public string Message
		{
			get;
			private set;
		}

		public string OkText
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
	/// はいボタンイベント
	/// 呼び出し側を設定してください。
	/// </summary>
	private FinishDelegate finishCallback;
	
	/// <summary>
	/// ダイアログスタート処理
	/// </summary>
	/// <param name="inArgs">In arguments.</param>
	protected override void DialogAwake( Dialog.Arguments inArgs)
	{
		base.DialogAwake(inArgs);
		
		Arguments args = inArgs as Arguments;
		
		// メッセージテキスト取得
		GameObject textObj = transform.Find("Text").gameObject;
		RectTransform textRectTransform = textObj.GetComponent<RectTransform>();
		Text text = textObj.GetComponent<Text>();

		// NOTE:はいボタンのテキスト取得
		GameObject okTextObj = transform.Find("Button/Text").gameObject;
		Text okText = okTextObj.GetComponent<Text>();
		// With null or non-matching arguments, the button keeps its existing label, the message is
		// blanked and no callback is stored.
		if( args != null ) {
			okText.text = args.OkText;
		}

		if( args == null ) {
			text.text = string.Empty;
		}
		else {
			float textRectTransformHeight = Mathf.Abs(textRectTransform.sizeDelta.y);
			float textRectTransformWidth = Mathf.Abs(textRectTransform.sizeDelta.x);

			// ダイアログ最大サイズの読み込み
			RectTransform dialogRectTransform = gameObject.GetComponent<RectTransform>();
			Vector2 dialogSize = dialogRectTransform.sizeDelta;
			// The dialog is first set to its maximum size so that the text's preferred size below
			// is read with the dialog at its largest.
			dialogSize.x = MaxWidth;
			dialogSize.y = MaxHeight;

			// ダイアログ最大サイズ適応
			dialogRectTransform.sizeDelta = dialogSize;

			// テキスト設定
			text.text = args.Message;

			// テキストサイズに対して最適なサイズをウィンドウに適応
			dialogSize = new Vector2(Mathf.Min(text.preferredWidth + textRectTransformWidth, MaxWidth), Mathf.Min(text.preferredHeight+textRectTransformHeight, MaxHeight));
			// Example: a preferred width of 250 plus a text rect sizeDelta of 40 gives 290, which
			// is raised to the 300 minimum; a preferred height of 600 plus 40 is capped at 500.
			dialogSize = new Vector2(Mathf.Max(dialogSize.x, MinWidth), Mathf.Max(dialogSize.y, MinHeight));
			dialogRectTransform.sizeDelta = dialogSize;

			// NOTE：はいボタンのイベント設定
			finishCallback = args.FinishCallback;
		}
	}
	
	/// <summary>
	/// ダイアログ終了（閉じる）
	/// </summary>
	protected override void Finish()
	{
		// NOTE:はいボタンのイベントを実行
		if (finishCallback != null) {
			// Runs before base.Finish, once for each Finish call.
			finishCallback();
		}
		
		base.Finish();
	}
}
