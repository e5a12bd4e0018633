/*
 * The three log levels share one formatter and differ only in the Debug call they make.
 */
namespace PEDebug {
	/// <summary>
	/// 書式付きログを UnityEngine.Debug へ流す。引数がなければ書式として扱わない。
	/// </summary>
	public static class Logger {
		public static void Log(string format, params object[] args) {
			UnityEngine.Debug.Log(Format(format, args));
		}

		public static void LogWarning(string format, params object[] args) {
			UnityEngine.Debug.LogWarning(Format(format, args));
		}

		public static void LogError(string format, params object[] args) {
			UnityEngine.Debug.LogError(Format(format, args));
		}

		private static string Format(string format, object[] args) {
			// Log("{id}") with no arguments prints "{id}" instead of letting string.Format throw.
			return (args == null || args.Length == 0) ? format : string.Format(format, args);
		}
	}
}
