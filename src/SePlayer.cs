/*
 * Plays one-shot effects through the single AudioSource added to the lazily made persistent
 * object. A clip that Resources cannot find is skipped without any message.
 */
using UnityEngine;

/// <summary>
/// 効果音の再生。初回使用時に常駐オブジェクトを作る。クリップは Resources から読む。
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

	public void Play(string path) {
		Play(path, 1f);
	}

	public void Play(string path, float volume) {
		AudioClip clip = Resources.Load<AudioClip>(path);
		if (clip != null) {
			source.PlayOneShot(clip, volume);
		}
	}
}
