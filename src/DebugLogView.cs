/*
 * Pages through the recorder's log entries one at a time. Each time the view is enabled, it takes
 * the recorder's Logs list and starts at the newest entry. The up and down buttons step through
 * the list with wraparound, and a toggle switches between a one-line format and a full format with
 * both stack traces. Start caches the text components and hides the view.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class DebugLogView : MonoBehaviour
{
	private delegate string LogStringFormat(DebugLogRecorder.LogInfo logInfo);

	private const string FormatStr = "{4}\n{3}\n{0}\n\n[stackTrace]\n{1}\n\n[systemStackTrace]\n{2}";
	private const string SimpleFormatStr = "{0} {1} {2}";

	private List<DebugLogRecorder.LogInfo> logInfos;
	private RectTransform textFieldsRectTransform;
	private Text textField;
	private Text pageTextField;
	private int currentLogIndex;

	/// <summary>
	/// Static, so the chosen format carries over to other view instances.
	/// </summary>
	private static bool simple = false;
	public void SimpleToggleValueChange(bool value)
	{
		simple = value;
		Refresh ();
	}

	public void OnPressUpButton()
	{
		currentLogIndex--;
		Refresh ();
	}

	public void OnPressDownButton()
	{
		currentLogIndex++;
		Refresh ();
	}

	private void Refresh()
	{
		// The null check skips work on an enable that comes before Start has cached the text
		// fields; an empty list shows nothing.
		if (textFieldsRectTransform != null && 0 < logInfos.Count) {
			// Stepping past either end wraps around: up from the first entry goes to the last, and
			// down from the last goes back to the first.
			if (currentLogIndex < 0) {
				currentLogIndex = logInfos.Count - 1;
			} else if (logInfos.Count <= currentLogIndex) {
				currentLogIndex = 0;
			}
			var logInfo = logInfos [currentLogIndex];

			string logString;
			if( simple ){
				logString = string.Format(SimpleFormatStr
					,logInfo.Date
					,logInfo.Type
					,logInfo.Condition
				);
			} else {
				logString = string.Format(FormatStr
					,logInfo.Condition
					,logInfo.StackTrace
					,logInfo.SystemStackTrace
					,logInfo.Type
					,logInfo.Date
				);
			}
			// The page label is one-based, for example "3/50", followed by the entry's date.
			pageTextField.text = string.Format ("{0}/{1}\n{2}", currentLogIndex+1, logInfos.Count, logInfo.Date);
			textField.text = logString;
			var sizeDelta = textFieldsRectTransform.sizeDelta;
			// Grows the text rect to fit its text, so a long trace is not cut off.
			sizeDelta.y = textField.preferredHeight;
			textFieldsRectTransform.sizeDelta = sizeDelta;
		}
	}
	
	private void Start()
	{
		var text = transform.Find ("Frame/Text").gameObject;
		var pageText = transform.Find ("PageTextField").gameObject;
		this.textFieldsRectTransform = text.GetComponent<RectTransform> ();
		this.textField = textFieldsRectTransform.GetComponent<Text> ();
		this.pageTextField = pageText.GetComponent<Text> ();
		this.gameObject.SetActive (false);
	}

	private void OnEnable()
	{
		var recorder = DebugLogRecorder.Instance;
		// This is the same list object the recorder writes into, so later messages appear on the
		// next refresh.
		logInfos = recorder.Logs;
		currentLogIndex = logInfos.Count - 1;
		Refresh ();
	}
}
