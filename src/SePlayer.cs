using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 効果音の再生。初回使用時に常駐オブジェクトを作る。クリップは読み込み後キャッシュする。
/// </summary>
public class SePlayer : MonoBehaviour {
	private static SePlayer instance;
	public static SePlayer Instance {
		get {
			if (instance == null) {
				var go = new GameObject("SePlayer");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<SePlayer>();
				instance.source = go.AddComponent<AudioSource>();
			}
			return instance;
		}
	}

	private AudioSource source;
	private Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

	public void Play(string path) {
		Play(path, 1f);
	}

	public void Play(string path, float volume) {
		AudioClip clip;
		if (!clips.TryGetValue(path, out clip)) {
			clip = Resources.Load<AudioClip>(path);
			clips[path] = clip;
		}
		if (clip != null) {
			source.PlayOneShot(clip, volume);
		}
	}
}
