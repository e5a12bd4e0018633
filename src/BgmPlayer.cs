/*
 * Plays background music on one AudioSource, which is created with its object on first use of
 * Instance and kept across scenes. Swap restarts playback only when the clip changes or has
 * stopped.
 */
using UnityEngine;

/// <summary>
/// BGM の再生。初回使用時に常駐オブジェクトを作る。同じ曲を再生中なら続ける。
/// </summary>
public class BgmPlayer : MonoBehaviour {
	private static BgmPlayer instance;
	public static BgmPlayer Instance {
		get {
			if (instance == null) {
				var go = new GameObject("BgmPlayer");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<BgmPlayer>();
				instance.source = go.AddComponent<AudioSource>();
			}
			return instance;
		}
	}

	private AudioSource source;

	/// <summary>
	/// path が null なら停止する。
	/// </summary>
	public void Swap(string path, bool loop) {
		// A path that loads nothing gives a null clip and also stops the music.
		AudioClip clip = path != null ? Resources.Load<AudioClip>(path) : null;
		if (clip != null && clip == source.clip && source.isPlaying) {
			return;
		}
		source.Stop();
		source.clip = clip;
		source.loop = loop;
		if (clip != null) {
			source.Play();
		}
	}
}
