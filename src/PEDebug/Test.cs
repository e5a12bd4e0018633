namespace PEDebug {
	/// <summary>
	/// Unity の Debug.Assert と同じく、失敗はエラーログに残して処理は続ける
	/// (DebugLogRecorder.Awake などの呼び出し側は失敗後も続きを実行する前提)。
	/// </summary>
	public static class Test {
		public static void Assert(bool condition, string message) {
			if (!condition) {
				Fail(message);
			}
		}

		public static void Fail(string message) {
			UnityEngine.Debug.LogError("Assertion failed: " + message);
		}
	}
}
