/*
 * Keeps only the first object at a given hierarchy path. On Awake it builds its own full path and
 * destroys itself if another active object already has that path.
 */
using UnityEngine;

public class UniqueObject : MonoBehaviour
{
	/// <summary>
	/// 階層上に存在するobjectまで辿り、cloneを含めて
	/// objectのパスを返します。
	/// </summary>
	private string GetGameObjectPath(GameObject go)
	{
		string path;
		var parent = go.transform.parent;
		if (parent != null) {
			var parentPath = GetGameObjectPath (parent.gameObject);
			path = string.Format ("{0}/{1}", parentPath, go.name);
		} else {
			// Root objects start with "/", which GameObject.Find treats as a path anchored at the
			// scene root.
			path = "/" + go.name;
		}

		return path;
	}

	private void Awake()
	{
		var path = GetGameObjectPath (gameObject);

		var go = gameObject;

		// gameObject自身は除外する
		var goName = go.name;
		// The object is renamed briefly so the search cannot match itself, and its name is
		// restored right after.
		go.name = "_" + goName;
		var findGo = GameObject.Find (path);
		go.name = goName;

		if (findGo != null) {
			// 存在するので、自身を削除する。
			go.SetActive (false);
			Destroy (go);
		}
	}
}
