/*
 * Keeps the last 50 Unity log messages in memory for the debug log view. Instance creates a single
 * recorder on demand, which is kept across scene loads and subscribed to
 * Application.logMessageReceived. Each message is stored with a timestamp, Unity's stack trace, a
 * managed stack trace captured in the handler, and the log type.
 */
using UnityEngine;
using System.Collections.Generic;

public sealed class DebugLogRecorder : MonoBehaviour
{
	/// <summary>
	/// Holds one entry. Write replaces every field, so an object can be reused when the buffer is
	/// full.
	/// </summary>
	public class LogInfo
	{
		public string Date { get; private set; }
		public string Condition { get; private set; }
		public string StackTrace { get; private set; }
		public string SystemStackTrace { get; private set; }
		public string Type { get; private set; }

		public void Write(string date, string condition, string stackTrace, string systemStackTrace, string type)
		{
			this.Date = date;
			this.Condition = condition;
			this.StackTrace = stackTrace;
			this.SystemStackTrace = systemStackTrace;
			this.Type = type;
		}
	}

	public const int MaxCount = 50;
	private const string GAME_OBJECT_NAME = "DebugLogRecorder";
	private static DebugLogRecorder instance;

	public List<LogInfo> Logs { get; private set; }

	// アクセサ定義
	public static DebugLogRecorder Instance
	{
		get
		{
			// AddComponent runs Awake, which assigns instance, so the getter returns the new
			// recorder.
			CreateInstance ();
			return instance;
		}
	}

	public static void CreateInstance()
	{
		if (instance == null) {
			GameObject go = new GameObject (GAME_OBJECT_NAME);
			go.AddComponent<DebugLogRecorder> ();
		}
	}

	private void LogCallBackHandler(string condition, string stackTrace, LogType type)
	{
		// Captured with file information inside the handler, so it shows the call path that raised
		// the log.
		var st = new System.Diagnostics.StackTrace (true);
		LogInfo logInfo = null;

		// When full, the oldest entry object is moved to the end and overwritten. With 50 entries,
		// the 51st message reuses the object from index 0, which ends up at index 49, so the list
		// never grows.
		if (Logs.Count < MaxCount) {
			// 上限以下
			logInfo = new LogInfo();
			Logs.Add (logInfo);
		} else {
			// 保存数以上は先頭から削除し、末尾へ追加。
			logInfo = Logs[0];
			Logs.Add(logInfo);
			Logs.RemoveAt(0);
		}
		logInfo.Write (System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"), condition, stackTrace, st.ToString(), type.ToString());
	}

	private void Awake()
	{
		PEDebug.Test.Assert (instance == null, "DebugLogRecorderのインスタンスを複数作ろうとしています。");
		if (instance == null) {
			DontDestroyOnLoad (gameObject);
			instance = this;
			instance.name = GAME_OBJECT_NAME;
			// Capacity is preallocated to MaxCount.
			Logs = new List<LogInfo> (MaxCount);
		}

		// Every log message from anywhere in the app passes through the one recorder while it
		// lives; a second recorder, whose Logs stay null, does not subscribe.
		if (instance == this) {
			Application.logMessageReceived += this.LogCallBackHandler;
		}
	}

	private void OnDestroy()
	{
		Application.logMessageReceived -= this.LogCallBackHandler;
	}
}
