/*
 * Holds progress for an operation. Done forces Progress to 1 and sets IsDone, which UpdateProgress
 * never does, even when given 1.
 */
namespace NEFramework {
	/// <summary>
	/// 非同期処理の進捗と完了を持つ基底クラス。
	/// </summary>
	public class AsyncOperation {
		public float Progress { get; private set; }
		public bool IsDone { get; private set; }

		public void UpdateProgress(float progress) {
			Progress = progress;
		}

		public void Done() {
			Progress = 1f;
			IsDone = true;
		}
	}
}
