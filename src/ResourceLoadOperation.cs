/// <summary>
/// ResourceLoader の読み込み結果。呼び出し側は IsDone を待ってから Asset を取る。
/// </summary>
public class ResourceLoadOperation {
	public bool IsDone { get; private set; }
	public UnityEngine.Object Asset { get; private set; }

	public ResourceLoadOperation(UnityEngine.Object asset) {
		Asset = asset;
		IsDone = true;
	}
}
