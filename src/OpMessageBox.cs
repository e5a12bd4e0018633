/*
 * Types a message out character by character into five Text components kept identical (the main
 * text plus four outline copies) and splits it into pages by height. SetMessage loads the text
 * into a buffer that is consumed from the front, and Update adds one character every MessageSpeed
 * seconds. Any addition that makes the main text reach its height limit is undone, which ends the
 * page. Enter either completes the current page at once or, on a completed page, starts the next
 * page; once the buffer is empty, it hides the box and runs the finish callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class OpMessageBox : MonoBehaviour
{
	/// <summary>
	/// メッセージテキストのインスタンスを格納するUItext変数
	/// </summary>
	[SerializeField]
	private Text messageText;

	/// <summary>
	/// 装飾テキスト上面のインスタンスを格納する変数
	/// </summary>
	[SerializeField]
	private Text textOutlineTop;

	/// <summary>
	/// 装飾テキスト下面のインスタンスを格納する変数
	/// </summary>
	[SerializeField]
	private Text textOutlineBottom;

	/// <summary> 
	///  装飾テキスト右面のインスタンスを格納する変数
	/// </summary>
	[SerializeField]
	private Text textOutlineRight;

	/// <summary>
	/// 装飾テキスト左面のインスタンスを格納する変数
	/// </summary>
	[SerializeField]
	private Text textOutlineLeft;

	/// <summary>
	/// メッセージ速度
	/// </summary>
	public float MessageSpeed = 0.05f;

	/// <summary>
	///　メッセージテキスト
	/// </summary>
	private StringBuilder message = new StringBuilder(string.Empty);

	/// <summary>
	/// メッセージテキストのRectTransform
	/// </summary>
	private RectTransform messageTextRectTransform;

	/// <summary>
	/// メッセージテキストの最大長さ
	/// </summary>
	private float messageTextLimitHeight;

	/// <summary>
	/// 装飾上面テキストのRectTransform
	/// </summary>
	private RectTransform textOutlineTopRectTransform;

	/// <summary>
	/// 装飾上面テキストの最大長さ
	/// </summary>
	private float textOutlineTopLimitHeight;

	/// <summary>
	/// 装飾下面テキストのRectTransform
	/// </summary>
	private RectTransform textOutlineBottomRectTransform;

	/// <summary>
	/// 装飾下面テキストの最大長さ
	/// </summary>
	private float textOutlineBottomLimitHeight;

	/// <summary>
	/// 装飾右面テキストのRectTransform
	/// </summary>
	private RectTransform textOutlineRightRectTransform;

	/// <summary>
	/// 装飾右面テキストの最大長さ
	/// </summary>
	private float textOutlineRightLimitHeight;

	/// <summary>
	/// 装飾左面テキストのRectTransform
	/// </summary>
	private RectTransform textOutlineLeftRectTransform;

	/// <summary>
	/// 装飾左面テキストの最大長さ
	/// </summary>
	private float textOutlineLeftLimitHeight;

	/// <summary>
	/// メッセージボックスの状態列挙型
	/// </summary>
	private enum Status
	{
		/// <summary>
		/// Idle: Enter and Update do nothing.
		/// </summary>
		None,

		/// <summary>
		/// Characters are being added, one at a time by Update or all at once by Enter.
		/// </summary>
		OutMessage,

		/// <summary>
		/// A page is complete and is waiting for Enter.
		/// </summary>
		NextWait
	}

	/// <summary>
	/// メッセージボックスの状態を格納する変数
	/// </summary>
	private Status status;

	/// <summary>
	/// メッセージテキストの更新時間
	/// </summary>
	private float messageWaitTimer;

	/// <summary>
	/// メッセージボックス演出終了時に送られるデリゲート
	/// </summary>
	public delegate void FinishDelegate();

	/// <summary>
	/// 演出終了時に送られるデリゲートを格納する変数
	/// </summary>
	private FinishDelegate finishCallback;

	/// <summary>
	/// メッセージを設定してメッセージテキストの演出を始める関数(方針：メッセージ途中で呼ばれたらメッセージを途中のまま止めて、改めて演出を始める)
	/// </summary>
	/// <param name="str">メッセージ文章</param>
	public void SetMessage(string str,FinishDelegate finishCallback)
	{
		messageText.fontStyle = textOutlineLeft.fontStyle = textOutlineRight.fontStyle = textOutlineBottom.fontStyle = textOutlineTop.fontStyle = FontStyle.Normal;

		this.finishCallback = finishCallback;
		message = new StringBuilder(str);
		messageText.text = textOutlineLeft.text = textOutlineRight.text = textOutlineBottom.text = textOutlineTop.text = string.Empty;
		// A zero timer makes the first character appear on the next Update.
		messageWaitTimer = 0f;
		status = Status.OutMessage;
		gameObject.SetActive(true);
	}

	/// <summary>
	/// ボタンの押下を判定し、状態に合わせて演出を進める
	/// </summary>
	public void Enter()
	{
		if (status == Status.NextWait) {
			// Characters left over from the full page start the next page on a cleared box.
			if (0 < message.Length) {
				messageText.text = textOutlineLeft.text = textOutlineRight.text = textOutlineBottom.text = textOutlineTop.text = string.Empty;
				messageWaitTimer = 0.0f;
				status = Status.OutMessage;

			} else {
				status = Status.None;

				if (finishCallback != null) {
					finishCallback();
				}

				gameObject.SetActive(false);
			}
		} else if(status == Status.OutMessage){
			// Stops at the first character that would overflow the page, leaving that character in
			// the buffer.
			while(0<message.Length){
				if (!OutputChar ()) {
					break;
				}
			}
			status = Status.NextWait;
		}
	}

	/// <summary>
	/// 1文字追加関数
	/// </summary>
	/// <returns>加算した結果テキストの高さが最大以下ならtrueを返します</returns>
	/// <param name="c">追加する文字</param>
	private bool AddChar(char c)
	{
		messageText.text += c;
		textOutlineTop.text += c;
		textOutlineBottom.text += c;
		textOutlineRight.text += c;
		textOutlineLeft.text += c;
		// The test is strictly below the limit, so a character that makes the height equal to the
		// limit also counts as overflow.
		return messageText.preferredHeight < messageTextLimitHeight;
	}

	/// <summary>
	/// 最後の1文字削除
	/// </summary>
	private void RemoveLastChar()
	{
		string str = messageText.text;
		// All five texts are reset from the main text, which keeps the outline copies identical to
		// it.
		messageText.text = str.Remove(str.Length-1);
		textOutlineTop.text = str.Remove(str.Length-1);
		textOutlineBottom.text = str.Remove(str.Length-1);
		textOutlineRight.text = str.Remove(str.Length-1);
		textOutlineLeft.text = str.Remove(str.Length-1);
	}

	/// <summary>
	/// 1文字を加算した結果テキストの高さが最大を超える場合は1文字消します。
	/// </summary>
	/// <returns>追加の結果テキストが最大を超えないならtrue</returns>
	private bool OutputChar()
	{
		char c = message[0];
		bool isSucess = AddChar (c);
		if (!isSucess) {
			// An overflowing newline is dropped so that the next page does not begin with an empty
			// line; any other overflowing character stays first in the buffer.
			if (c == '\n') {
				message.Remove (0, 1);
			}

			RemoveLastChar ();
			status = Status.NextWait;
		} else {
			message.Remove (0, 1);
		}
		return isSucess;
	}

	/// <summary>
	/// メッセージの更新処理
	/// </summary>
	private void Update()
	{
		switch (status) {
		case Status.OutMessage:
			messageWaitTimer -= Time.deltaTime;
			if (messageWaitTimer <= 0.0f) {
				if (0 < message.Length) {
					OutputChar ();
				} else {
					status = Status.NextWait;
				}
				// With the default of 0.05, the box types at most 20 characters per second and
				// never more than one per frame.
				messageWaitTimer = MessageSpeed;
			}
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// 初期読み込み関数
	/// </summary>
	private void Start()
	{
		messageTextRectTransform = messageText.GetComponent<RectTransform>();
		textOutlineTopRectTransform = textOutlineTop.GetComponent<RectTransform>();
		textOutlineBottomRectTransform = textOutlineBottom.GetComponent<RectTransform>();
		textOutlineRightRectTransform = textOutlineRight.GetComponent<RectTransform>();
		textOutlineLeftRectTransform = textOutlineLeft.GetComponent<RectTransform>();
		RectTransform rectTransform = GetComponent <RectTransform>();

		// The limit is the box height plus the text's own sizeDelta.y; for example, a 400 box with
		// a -40 sizeDelta gives a 360 limit.
		messageTextLimitHeight = rectTransform.sizeDelta.y + messageTextRectTransform.sizeDelta.y;
		textOutlineTopLimitHeight = rectTransform.sizeDelta.y + textOutlineTopRectTransform.sizeDelta.y;
		textOutlineBottomLimitHeight = rectTransform.sizeDelta.y + textOutlineBottomRectTransform.sizeDelta.y;
		textOutlineRightLimitHeight = rectTransform.sizeDelta.y + textOutlineRightRectTransform.sizeDelta.y;
		textOutlineTopLimitHeight = rectTransform.sizeDelta.y + textOutlineLeftRectTransform.sizeDelta.y;

	}
}
