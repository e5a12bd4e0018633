/*
 * Loads assets through the lazily made shared instance. Each path is split by
 * PathUtility.AnalyzeAssetPath, and this code uses only the asset name and sprite name from it. A
 * miss is logged as a warning and returned as null.
 */
using UnityEngine;

/// <summary>
/// Resources からの読み込み。"asset:sprite" 形式のパスはシート内のスプライトを名前で取り出す。
/// 非同期版もその場で読み込み、完了済みの操作を返す。
/// </summary>
public class ResourceLoader {
	public delegate void LoadCompletedDelegate(Object asset);

	private static ResourceLoader instance;
	public static ResourceLoader Instance {
		get {
			if (instance == null) {
				instance = new ResourceLoader();
			}
			return instance;
		}
	}

	public T Load<T>(string path) where T : Object {
		string bundleName, assetName, spriteName;
		bool localize;
		PathUtility.AnalyzeAssetPath(path, out bundleName, out assetName, out spriteName, out localize);
		T asset = null;
		if (spriteName == null) {
			asset = Resources.Load<T>(assetName);
		} else {
			// Takes the first sprite whose name matches exactly. If T is not something a Sprite
			// converts to, asset stays null and the warning is logged.
			foreach (var sprite in Resources.LoadAll<Sprite>(assetName)) {
				if (sprite.name == spriteName) {
					asset = sprite as T;
					break;
				}
			}
		}
		if (asset == null) {
			PEDebug.Logger.LogWarning("リソースが見つかりません: {0}", path);
		}
		return asset;
	}

	public ResourceLoadOperation LoadAsync<T>(string path, LoadCompletedDelegate completed = null) where T : Object {
		// The callback runs before this returns, so the caller finds the operation already done.
		var operation = new ResourceLoadOperation(Load<T>(path));
		if (completed != null) {
			completed(operation.Asset);
		}
		return operation;
	}
}
